/*
 * Fills two static lookup tables of StaticObjSerializer: typeToIdDirect, which gives each listed
 * Tutorial.Defs type a fixed integer id, and typeTable, which gives a small integer slot a
 * ClassInfo holding a Type, a parameterless factory and a factory for a List of that exact type.
 * The two tables run in opposite directions, one from a Type to a number and one from a number to
 * construction info. The work is split into small static methods that each fill a fixed block of
 * numbers; RegisterTypeToIdDirectN starts its block at N times 20, and RegisterTypeTable0 covers
 * slots 1 to 19. None of these methods calls another. Whatever populates the serializer has to run
 * them before a lookup for one of these types or slots is made. The blocks written here do not
 * overlap, so the order in which these methods run does not change what ends up in the tables.
 */
using System.Collections.Generic;

namespace President
{
    public partial class StaticObjSerializer
    {
        /// <summary>
        /// Assigns ids 720 to 739, one per line in the order written, so the type at position n
        /// (counting from zero) gets 720 + n. For example, ViewModeOffInstruction is at position 5
        /// and gets 725. The number is the only link between the type and its id. Moving, inserting
        /// or deleting a line without also editing the literal would leave a gap or a duplicate in
        /// the run.
        /// </summary>
        private static void RegisterTypeToIdDirect36()
        {
            // The key is the Type object itself, so the id belongs to this exact runtime type. A
            // class derived from a listed type is a different key and is not covered by this line.
            typeToIdDirect[typeof(Tutorial.Defs.CameraMoveBuildingInstruction)] = 720;
            typeToIdDirect[typeof(Tutorial.Defs.CameraMoveSkillBuildingInstruction)] = 721;
            typeToIdDirect[typeof(Tutorial.Defs.GridInputSelectFieldInstruction)] = 722;
            typeToIdDirect[typeof(Tutorial.Defs.CameraShakeInstruction)] = 723;
            typeToIdDirect[typeof(Tutorial.Defs.ViewModeOnInstruction)] = 724;
            typeToIdDirect[typeof(Tutorial.Defs.ViewModeOffInstruction)] = 725;
            typeToIdDirect[typeof(Tutorial.Defs.CreateCharacterInstruction)] = 726;
            typeToIdDirect[typeof(Tutorial.Defs.SetCharacterMotionInstruction)] = 727;
            typeToIdDirect[typeof(Tutorial.Defs.DestroyCharacterInstruction)] = 728;
            typeToIdDirect[typeof(Tutorial.Defs.FadeOutPennyInstruction)] = 729;
            typeToIdDirect[typeof(Tutorial.Defs.FadeOutDestroyInstruction)] = 730;
            typeToIdDirect[typeof(Tutorial.Defs.FadeInPennyInstruction)] = 731;
            typeToIdDirect[typeof(Tutorial.Defs.FadeInTalkmanInstruction)] = 732;
            typeToIdDirect[typeof(Tutorial.Defs.ShowCoinEffectInstruction)] = 733;
            typeToIdDirect[typeof(Tutorial.Defs.ShowBattlePointEffectInstruction)] = 734;
            typeToIdDirect[typeof(Tutorial.Defs.ShowGoldPointEffectInstruction)] = 735;
            typeToIdDirect[typeof(Tutorial.Defs.CheckBuildingInstruction)] = 736;
            typeToIdDirect[typeof(Tutorial.Defs.ConnectNearestRoadInstruction)] = 737;
            typeToIdDirect[typeof(Tutorial.Defs.InvokeEventPanelInstruction)] = 738;
            typeToIdDirect[typeof(Tutorial.Defs.FadeInInstruction)] = 739;
        }

        /// <summary>
        /// Continues at 740, right after the 739 that ends RegisterTypeToIdDirect36, so the two
        /// blocks share no id. It runs through 759 with twenty entries.
        /// </summary>
        private static void RegisterTypeToIdDirect37()
        {
            typeToIdDirect[typeof(Tutorial.Defs.FadeOutInstruction)] = 740;
            typeToIdDirect[typeof(Tutorial.Defs.FeatureInstruction)] = 741;
            typeToIdDirect[typeof(Tutorial.Defs.LockFeatureInstruction)] = 742;
            typeToIdDirect[typeof(Tutorial.Defs.UnlockFeatureInstruction)] = 743;
            typeToIdDirect[typeof(Tutorial.Defs.LockAllFeatureInstruction)] = 744;
            typeToIdDirect[typeof(Tutorial.Defs.UnlockAllFeatureInstruction)] = 745;
            typeToIdDirect[typeof(Tutorial.Defs.SceneCompleteInstruction)] = 746;
            typeToIdDirect[typeof(Tutorial.Defs.SkipTutorialCompletedTargetBuildingInstruction)] = 747;
            typeToIdDirect[typeof(Tutorial.Defs.SkipTutorialSoldoutTargetBuildingInstruction)] = 748;
            typeToIdDirect[typeof(Tutorial.Defs.LimitPlotCustomInstruction)] = 749;
            // Types without the Instruction suffix are numbered in the same run as the rest.
            // FinishNowOrWait is at position 10 in this block, so it gets 740 + 10 = 750.
            typeToIdDirect[typeof(Tutorial.Defs.FinishNowOrWait)] = 750;
            typeToIdDirect[typeof(Tutorial.Defs.FinishSessionInstruction)] = 751;
            typeToIdDirect[typeof(Tutorial.Defs.FocusOnFingerPoint)] = 752;
            typeToIdDirect[typeof(Tutorial.Defs.HideFingerPoint)] = 753;
            typeToIdDirect[typeof(Tutorial.Defs.FocusEffectBuilding)] = 754;
            typeToIdDirect[typeof(Tutorial.Defs.EndFocusEffect)] = 755;
            typeToIdDirect[typeof(Tutorial.Defs.ForceCompletableInstruction)] = 756;
            typeToIdDirect[typeof(Tutorial.Defs.ForceCollectableInstruction)] = 757;
            typeToIdDirect[typeof(Tutorial.Defs.ForceBuyoutCompletableInstruction)] = 758;
            typeToIdDirect[typeof(Tutorial.Defs.LockGameUIInstruction)] = 759;
        }

        /// <summary>
        /// Covers 760 to 779, which is 38 × 20 through 38 × 20 + 19. The block starts with
        /// UnlockGameUIInstruction, whose Lock counterpart took 759 as the last id of the previous
        /// method.
        /// </summary>
        private static void RegisterTypeToIdDirect38()
        {
            typeToIdDirect[typeof(Tutorial.Defs.UnlockGameUIInstruction)] = 760;
            typeToIdDirect[typeof(Tutorial.Defs.LockGameUIInputInstruction)] = 761;
            typeToIdDirect[typeof(Tutorial.Defs.UnlockGameUIInputInstruction)] = 762;
            typeToIdDirect[typeof(Tutorial.Defs.LockGameUIElementInstruction)] = 763;
            typeToIdDirect[typeof(Tutorial.Defs.UnlockGameUIElementInstruction)] = 764;
            typeToIdDirect[typeof(Tutorial.Defs.SetPlotGameUIInstruction)] = 765;
            typeToIdDirect[typeof(Tutorial.Defs.UnsetPlotGameUIInstruction)] = 766;
            // ChangeUserName and ResetUserName get the consecutive ids 767 and 768. Each still
            // needs its own entry because the key is the exact type.
            typeToIdDirect[typeof(Tutorial.Defs.ChangeUserName)] = 767;
            typeToIdDirect[typeof(Tutorial.Defs.ResetUserName)] = 768;
            typeToIdDirect[typeof(Tutorial.Defs.LockPanelUISingle)] = 769;
            typeToIdDirect[typeof(Tutorial.Defs.LockPanelUI)] = 770;
            typeToIdDirect[typeof(Tutorial.Defs.UnLockPanelUI)] = 771;
            typeToIdDirect[typeof(Tutorial.Defs.ShowLevelUpPanel)] = 772;
            typeToIdDirect[typeof(Tutorial.Defs.GoNextInstruction)] = 773;
            typeToIdDirect[typeof(Tutorial.Defs.GridFacadeNormalInstruction)] = 774;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForGridFacadeNormalInstruction)] = 775;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForGridFacadePlotInstruction)] = 776;
            typeToIdDirect[typeof(Tutorial.Defs.CreateHuntCatInstruction)] = 777;
            typeToIdDirect[typeof(Tutorial.Defs.InputNameInstruction)] = 778;
            typeToIdDirect[typeof(Tutorial.Defs.StopLevelUpInstructions)] = 779;
        }

        /// <summary>
        /// Covers 780 to 799 with twenty entries. The block ends at ShowMissionPanelInstruction =
        /// 799, and the next method picks up at 800.
        /// </summary>
        private static void RegisterTypeToIdDirect39()
        {
            typeToIdDirect[typeof(Tutorial.Defs.OpenLevelUpInstructions)] = 780;
            typeToIdDirect[typeof(Tutorial.Defs.UnLockInfoBtnInstructions)] = 781;
            typeToIdDirect[typeof(Tutorial.Defs.MessageInstruction)] = 782;
            typeToIdDirect[typeof(Tutorial.Defs.HideMessageInstruction)] = 783;
            typeToIdDirect[typeof(Tutorial.Defs.MissionStartInstruction)] = 784;
            typeToIdDirect[typeof(Tutorial.Defs.MissionFinishInstruction)] = 785;
            typeToIdDirect[typeof(Tutorial.Defs.MobInstruction)] = 786;
            typeToIdDirect[typeof(Tutorial.Defs.AddMobInstruction)] = 787;
            typeToIdDirect[typeof(Tutorial.Defs.RemoveMobInstruction)] = 788;
            typeToIdDirect[typeof(Tutorial.Defs.MobTapRewardEffectInstruction)] = 789;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForMobBalloon)] = 790;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForCloseMobBalloon)] = 791;
            // NothingInstruction gets a real id (792) like every other entry. A type being listed
            // here does not depend on whether it carries any data.
            typeToIdDirect[typeof(Tutorial.Defs.NothingInstruction)] = 792;
            typeToIdDirect[typeof(Tutorial.Defs.NpcBuildInstruction)] = 793;
            typeToIdDirect[typeof(Tutorial.Defs.PanelInstruction)] = 794;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForPanelShowInstruction)] = 795;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForPanelHideInstruction)] = 796;
            typeToIdDirect[typeof(Tutorial.Defs.SwitchPanelActiveInstruction)] = 797;
            typeToIdDirect[typeof(Tutorial.Defs.ShowPanelInstruction)] = 798;
            typeToIdDirect[typeof(Tutorial.Defs.ShowMissionPanelInstruction)] = 799;
        }

        /// <summary>
        /// Covers 800 to 819, which is 40 × 20 through 40 × 20 + 19.
        /// </summary>
        private static void RegisterTypeToIdDirect40()
        {
            typeToIdDirect[typeof(Tutorial.Defs.ShowBuildPanelInstruction)] = 800;
            typeToIdDirect[typeof(Tutorial.Defs.HidePanelInstruction)] = 801;
            typeToIdDirect[typeof(Tutorial.Defs.CrystalAddInstruction)] = 802;
            typeToIdDirect[typeof(Tutorial.Defs.SetGoldOffsetInstruction)] = 803;
            typeToIdDirect[typeof(Tutorial.Defs.PriceAddInstruction)] = 804;
            typeToIdDirect[typeof(Tutorial.Defs.ItemAddInstruction)] = 805;
            typeToIdDirect[typeof(Tutorial.Defs.AddStorePriceInstruction)] = 806;
            typeToIdDirect[typeof(Tutorial.Defs.PopulationAddInstruction)] = 807;
            // The type name is used as it stands. It is the ninth entry, so it gets 800 + 8 = 808.
            typeToIdDirect[typeof(Tutorial.Defs.ResetFistforwardPeopleInstruction)] = 808;
            typeToIdDirect[typeof(Tutorial.Defs.PreDownloadInstruction)] = 809;
            typeToIdDirect[typeof(Tutorial.Defs.PreDownloadGachaInstruction)] = 810;
            typeToIdDirect[typeof(Tutorial.Defs.PreDownloadBuildingInstruction)] = 811;
            typeToIdDirect[typeof(Tutorial.Defs.PreDownloadBuildingIconInstruction)] = 812;
            typeToIdDirect[typeof(Tutorial.Defs.PromoteInstruction)] = 813;
            typeToIdDirect[typeof(Tutorial.Defs.LockPromotionInstruction)] = 814;
            typeToIdDirect[typeof(Tutorial.Defs.UnlockPromotionInstruction)] = 815;
            typeToIdDirect[typeof(Tutorial.Defs.PseudoAttackLoginInstruction)] = 816;
            typeToIdDirect[typeof(Tutorial.Defs.PseudoLoginInstruction)] = 817;
            typeToIdDirect[typeof(Tutorial.Defs.PvpShowBattleMembers)] = 818;
            typeToIdDirect[typeof(Tutorial.Defs.PvpAddStorage)] = 819;
        }

        /// <summary>
        /// Covers 820 to 839. PvpUpdateStorage opens the block at 820, one past PvpAddStorage at
        /// 819 in the previous method.
        /// </summary>
        private static void RegisterTypeToIdDirect41()
        {
            typeToIdDirect[typeof(Tutorial.Defs.PvpUpdateStorage)] = 820;
            typeToIdDirect[typeof(Tutorial.Defs.PvpShowMiniMissions)] = 821;
            typeToIdDirect[typeof(Tutorial.Defs.SetFieldRangeInstruction)] = 822;
            typeToIdDirect[typeof(Tutorial.Defs.ClearFieldRangeInstruction)] = 823;
            typeToIdDirect[typeof(Tutorial.Defs.SetResourceLineInstruction)] = 824;
            typeToIdDirect[typeof(Tutorial.Defs.ClearAllResourceLinesInstruction)] = 825;
            typeToIdDirect[typeof(Tutorial.Defs.SelectBuildingInstruction)] = 826;
            typeToIdDirect[typeof(Tutorial.Defs.UnselectBuildingInstruction)] = 827;
            typeToIdDirect[typeof(Tutorial.Defs.SelectTemporaryBuildingInstruction)] = 828;
            typeToIdDirect[typeof(Tutorial.Defs.SingleLoginInstruction)] = 829;
            typeToIdDirect[typeof(Tutorial.Defs.SkipInstruction)] = 830;
            typeToIdDirect[typeof(Tutorial.Defs.SkipIfCompletedInstruction)] = 831;
            typeToIdDirect[typeof(Tutorial.Defs.SkipIfChoosedCompanyInstruction)] = 832;
            typeToIdDirect[typeof(Tutorial.Defs.PlayPartVoiceInstruction)] = 833;
            typeToIdDirect[typeof(Tutorial.Defs.PlayTutorialOtherVoiceInstruction)] = 834;
            typeToIdDirect[typeof(Tutorial.Defs.PlayTutorialVoiceInstruction)] = 835;
            typeToIdDirect[typeof(Tutorial.Defs.StopTutorialVoiceInstruction)] = 836;
            typeToIdDirect[typeof(Tutorial.Defs.ReleaseTutorialVoiceInstruction)] = 837;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightInstruction)] = 838;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightOnGridPositionInstruction)] = 839;
        }

        /// <summary>
        /// Covers 840 to 859. Spotlight-related types from here and from the end of the previous
        /// method run on unbroken ids 838 to 852.
        /// </summary>
        private static void RegisterTypeToIdDirect42()
        {
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightOnBuildingInstruction)] = 840;
            typeToIdDirect[typeof(Tutorial.Defs.ZoomBuildingInstruction)] = 841;
            typeToIdDirect[typeof(Tutorial.Defs.ZoomBuildingDiffInstruction)] = 842;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightOnTroubleeInstruction)] = 843;
            typeToIdDirect[typeof(Tutorial.Defs.FocusNeedPowerBuilding)] = 844;
            typeToIdDirect[typeof(Tutorial.Defs.FocusNeedWaterBuilding)] = 845;
            typeToIdDirect[typeof(Tutorial.Defs.FocusNeedEnergyBuilding)] = 846;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightGrowingHouse)] = 847;
            typeToIdDirect[typeof(Tutorial.Defs.UnspotlightInstruction)] = 848;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightOnNothing)] = 849;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightMoveInstruction)] = 850;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightAnimateInstruction)] = 851;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightOnUI)] = 852;
            // SpotlistOnStoreBuildingItem and SpotlistOnStoreLandItem are separate types from
            // SpotlightOnStoreItem at 855. Each keeps its own id.
            typeToIdDirect[typeof(Tutorial.Defs.SpotlistOnStoreBuildingItem)] = 853;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlistOnStoreLandItem)] = 854;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightOnStoreItem)] = 855;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightOnStoreItemInfo)] = 856;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightOnProduceItem)] = 857;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightLandStoreItem)] = 858;
            typeToIdDirect[typeof(Tutorial.Defs.SpotlightOnMobInstruction)] = 859;
        }

        /// <summary>
        /// Covers 860 to 879. As in every block, the id is 20 × 43 plus the entry's position:
        /// TimeScaleInstruction is at position 13, so it gets 860 + 13 = 873.
        /// </summary>
        private static void RegisterTypeToIdDirect43()
        {
            typeToIdDirect[typeof(Tutorial.Defs.ScheduleSelectStoreBuildingItemInstruction)] = 860;
            typeToIdDirect[typeof(Tutorial.Defs.ScheduleSelectStoreGachaItemInstruction)] = 861;
            typeToIdDirect[typeof(Tutorial.Defs.HighLightStoreInfoInstruction)] = 862;
            typeToIdDirect[typeof(Tutorial.Defs.ChangeStoreCategoryInstruction)] = 863;
            typeToIdDirect[typeof(Tutorial.Defs.ScheduleSelectStoreLandItemInstruction)] = 864;
            typeToIdDirect[typeof(Tutorial.Defs.ScheduleSelectStoreCategoryInstruction)] = 865;
            typeToIdDirect[typeof(Tutorial.Defs.GoldmineInstruction)] = 866;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForCreateGoldmineInstruction)] = 867;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForDeleteGoldmineInstruction)] = 868;
            typeToIdDirect[typeof(Tutorial.Defs.StartCreateNpcMobInstruction)] = 869;
            typeToIdDirect[typeof(Tutorial.Defs.StopCreateNpcMobInstruction)] = 870;
            typeToIdDirect[typeof(Tutorial.Defs.SpotLightSurpriseInstruction)] = 871;
            // The type name is copied exactly as declared. A key written with a different spelling
            // would be a different type and would not compile unless that type also exists.
            typeToIdDirect[typeof(Tutorial.Defs.CheckGoldMineInstrucion)] = 872;
            typeToIdDirect[typeof(Tutorial.Defs.TimeScaleInstruction)] = 873;
            typeToIdDirect[typeof(Tutorial.Defs.TimeScaleSingleInstruction)] = 874;
            typeToIdDirect[typeof(Tutorial.Defs.TroubleInstructions)] = 875;
            typeToIdDirect[typeof(Tutorial.Defs.WaitAnyInstruction)] = 876;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForBuildingEvent)] = 877;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForBuildingsEvent)] = 878;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForBuyBuildingInstruction)] = 879;
        }

        /// <summary>
        /// The last block in this file holds seventeen entries, 880 to 896, not twenty. Ids 897 to
        /// 899 are therefore not assigned by any method here, and a new type appended to this block
        /// would take 897 next.
        /// </summary>
        private static void RegisterTypeToIdDirect44()
        {
            typeToIdDirect[typeof(Tutorial.Defs.WaitForLoadFriendListInstrcution)] = 880;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForMultiInstruction)] = 881;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForMultiFinishInstruction)] = 882;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForSecondsInstrcution)] = 883;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForStateGachaInstruction)] = 884;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForStateInGameInstruction)] = 885;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForTouchInstruction)] = 886;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForTouchBuilding)] = 887;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForTouchFactoryBuilding)] = 888;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForTouchBtnInstruction)] = 889;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForViewModeOnInstruction)] = 890;
            typeToIdDirect[typeof(Tutorial.Defs.WaitForClickButtonInstruction)] = 891;
            typeToIdDirect[typeof(Tutorial.Defs.WaitGUIEventInstruction)] = 892;
            typeToIdDirect[typeof(Tutorial.Defs.MoveAndZoomInstructions)] = 893;
            typeToIdDirect[typeof(Tutorial.Defs.EndCameraInstructions)] = 894;
            // TutorialInstruction and WaitableInstruction get their own ids, 895 and 896, like any
            // other listed type. Because lookup is by exact Type, these entries say nothing about
            // the ids of types derived from them.
            typeToIdDirect[typeof(Tutorial.Defs.TutorialInstruction)] = 895;
            typeToIdDirect[typeof(Tutorial.Defs.WaitableInstruction)] = 896;
        }

        /// <summary>
        /// Writes typeTable slots 1 through 19, one ClassInfo each. Slot 0 is not written here.
        /// Each entry has three parts. The constructor lambda returns a new empty instance, or null
        /// where shown. The listConstructor lambda passes its argument straight to the
        /// List&lt;T&gt; constructor for the same T. The type field is that T.
        /// </summary>
        private static void RegisterTypeTable0()
        {
            // The list factory returns List<AssetIndex> rather than a list of some shared base,
            // because List<T> is invariant in C#. A List<object> holding AssetIndex items could
            // not be assigned where a List<AssetIndex> is expected.
            typeTable[1] = new ClassInfo
            {
                constructor = () => { return new President.Assets.AssetIndex(); },
                listConstructor = (x) => { return new List<President.Assets.AssetIndex>(x); },
                type = typeof(President.Assets.AssetIndex),
            };
            // The nested type AssetIndex.Entry gets its own slot, 2. Building an AssetIndex
            // through slot 1 does not create any Entry objects.
            typeTable[2] = new ClassInfo
            {
                constructor = () => { return new President.Assets.AssetIndex.Entry(); },
                listConstructor = (x) => { return new List<President.Assets.AssetIndex.Entry>(x); },
                type = typeof(President.Assets.AssetIndex.Entry),
            };
            // President.Ref is built through its parameterless constructor, like the other entries
            // that return new. Any member values come from whatever fills the object afterwards,
            // not from this table.
            typeTable[3] = new ClassInfo
            {
                constructor = () => { return new President.Ref(); },
                listConstructor = (x) => { return new List<President.Ref>(x); },
                type = typeof(President.Ref),
            };
            // Slot 4's constructor returns null instead of an object, so a caller that creates
            // instances through this entry receives null. The list factory still yields a real
            // List<IObjDeserializable>.
            typeTable[4] = new ClassInfo
            {
                constructor = () => { return null; },
                listConstructor = (x) => { return new List<President.IObjDeserializable>(x); },
                type = typeof(President.IObjDeserializable),
            };
            // Slots 5 to 7 hold XorFloat, XorInt and XorLong. Each new expression needs a
            // parameterless constructor of that type reachable from this class.
            typeTable[5] = new ClassInfo
            {
                constructor = () => { return new President.XorFloat(); },
                listConstructor = (x) => { return new List<President.XorFloat>(x); },
                type = typeof(President.XorFloat),
            };
            // Same shape as slot 5 with XorInt. Keeping the three Xor types in separate slots
            // means a List<XorInt> and a List<XorLong> each come from their own factory.
            typeTable[6] = new ClassInfo
            {
                constructor = () => { return new President.XorInt(); },
                listConstructor = (x) => { return new List<President.XorInt>(x); },
                type = typeof(President.XorInt),
            };
            typeTable[7] = new ClassInfo
            {
                constructor = () => { return new President.XorLong(); },
                listConstructor = (x) => { return new List<President.XorLong>(x); },
                type = typeof(President.XorLong),
            };
            // Slots 8 to 13 hold action models from President.Models. Each is built the same way
            // as the entries above, with a fresh instance and a typed list.
            typeTable[8] = new ClassInfo
            {
                constructor = () => { return new President.Models.AreaReleaseAction(); },
                listConstructor = (x) => { return new List<President.Models.AreaReleaseAction>(x); },
                type = typeof(President.Models.AreaReleaseAction),
            };
            typeTable[9] = new ClassInfo
            {
                constructor = () => { return new President.Models.ExtendLandAction(); },
                listConstructor = (x) => { return new List<President.Models.ExtendLandAction>(x); },
                type = typeof(President.Models.ExtendLandAction),
            };
            // ExtendLandByCoinAction has its own slot, 10, separate from ExtendLandAction in slot
            // 9. The table keys on the exact type, so the two never share an entry.
            typeTable[10] = new ClassInfo
            {
                constructor = () => { return new President.Models.ExtendLandByCoinAction(); },
                listConstructor = (x) => { return new List<President.Models.ExtendLandByCoinAction>(x); },
                type = typeof(President.Models.ExtendLandByCoinAction),
            };
            typeTable[11] = new ClassInfo
            {
                constructor = () => { return new President.Models.FinishAreaAbilityAction(); },
                listConstructor = (x) => { return new List<President.Models.FinishAreaAbilityAction>(x); },
                type = typeof(President.Models.FinishAreaAbilityAction),
            };
            typeTable[12] = new ClassInfo
            {
                constructor = () => { return new President.Models.MeteoriteAction(); },
                listConstructor = (x) => { return new List<President.Models.MeteoriteAction>(x); },
                type = typeof(President.Models.MeteoriteAction),
            };
            // Slot 13 is the last action in the run that begins at 8. Slot 14 breaks the pattern.
            typeTable[13] = new ClassInfo
            {
                constructor = () => { return new President.Models.UpdateInsufficientResourcesAction(); },
                listConstructor = (x) => { return new List<President.Models.UpdateInsufficientResourcesAction>(x); },
                type = typeof(President.Models.UpdateInsufficientResourcesAction),
            };
            // As with slot 4, slot 14's constructor returns null for AttackerAction while its list
            // factory still returns List<AttackerAction>. Slots 15 to 19 return new instances of
            // their attacker action types.
            typeTable[14] = new ClassInfo
            {
                constructor = () => { return null; },
                listConstructor = (x) => { return new List<President.Models.AttackerAction>(x); },
                type = typeof(President.Models.AttackerAction),
            };
            // AttackerAttackBuildingAction opens the run of attacker types in slots 15 to 19. Each
            // is created by new, unlike slot 14.
            typeTable[15] = new ClassInfo
            {
                constructor = () => { return new President.Models.AttackerAttackBuildingAction(); },
                listConstructor = (x) => { return new List<President.Models.AttackerAttackBuildingAction>(x); },
                type = typeof(President.Models.AttackerAttackBuildingAction),
            };
            typeTable[16] = new ClassInfo
            {
                constructor = () => { return new President.Models.AttackerAttackDefenderAction(); },
                listConstructor = (x) => { return new List<President.Models.AttackerAttackDefenderAction>(x); },
                type = typeof(President.Models.AttackerAttackDefenderAction),
            };
            typeTable[17] = new ClassInfo
            {
                constructor = () => { return new President.Models.AttackerChangePathAction(); },
                listConstructor = (x) => { return new List<President.Models.AttackerChangePathAction>(x); },
                type = typeof(President.Models.AttackerChangePathAction),
            };
            // Slots 18 and 19 are distinct types, so each keeps its own constructor and list
            // factory.
            typeTable[18] = new ClassInfo
            {
                constructor = () => { return new President.Models.AttackerChangeTargetAction(); },
                listConstructor = (x) => { return new List<President.Models.AttackerChangeTargetAction>(x); },
                type = typeof(President.Models.AttackerChangeTargetAction),
            };
            // Slot 19 is the last slot this method fills. It follows directly after
            // AttackerChangeTargetAction at 18, with no gap in the numbering from 1 to 19.
            typeTable[19] = new ClassInfo
            {
                constructor = () => { return new President.Models.AttackerChangeTargetDefenderAction(); },
                listConstructor = (x) => { return new List<President.Models.AttackerChangeTargetDefenderAction>(x); },
                type = typeof(President.Models.AttackerChangeTargetDefenderAction),
            };
        }
    }
}
