/*
 * Fills two static maps from Type to integer. In typeToId, whole families of types share one
 * number. In typeToIdDirect, each type gets its own consecutive number starting at 1. Each method
 * is a parameterless static registrar that writes only through a map's indexer with a typeof key,
 * so the two maps are the only state they share. Keys are exact Type objects, so related types are
 * separate entries that must each be registered. The assignments are split into blocks of at most
 * twenty, and the Direct blocks carry their numbering from one block to the next.
 */
using UnityEngine;
using President.Assets;
using President.Models;
using President.Networking;



namespace President {
    public partial class StaticObjSerializer {

        /// <summary>
        /// Registers five passive skill types under 370, TranslateModel alone under 665, Trigger
        /// and six named trigger types under 666, and seven weak-action types under 676. In this
        /// map the number marks a family, not a single type, so several keys deliberately hold the
        /// same value.
        /// </summary>
        private static void RegisterTypeToId33() {
            // All five skill types here store 370. Reading 370 back out of typeToId therefore says
            // an object belongs to this group, but not which of the five concrete types it was.
            typeToId[typeof(President.Models.Skills.SendPeopleDownPassiveSkill)] = 370;
            typeToId[typeof(President.Models.Skills.ShippingPassiveSkill)] = 370;
            typeToId[typeof(President.Models.Skills.SnatchSkillParameterPassiveSkill)] = 370;
            typeToId[typeof(President.Models.Skills.StayPeoplePassiveSkill)] = 370;
            typeToId[typeof(President.Models.Skills.SupportHappeningParamPassiveSkill)] = 370;
            // TranslateModel is the only key in this method given 665. It sits one below the
            // trigger number 666, so two different values appear side by side and must not be
            // merged when lines are moved.
            typeToId[typeof(President.Models.TranslateModel)] = 665;
            // Trigger and the six other ...Trigger types are separate keys that share 666. Type
            // keys compare exactly, so a NoneTrigger object is found only through its own entry,
            // never through the entry for Trigger.
            typeToId[typeof(President.Models.Trigger)] = 666;
            typeToId[typeof(President.Models.NoneTrigger)] = 666;
            typeToId[typeof(President.Models.SupportTrigger)] = 666;
            typeToId[typeof(President.Models.PeopleTrigger)] = 666;
            typeToId[typeof(President.Models.HappeningTrigger)] = 666;
            typeToId[typeof(President.Models.ShortageElectricityTrigger)] = 666;
            typeToId[typeof(President.Models.ShortageWaterTrigger)] = 666;
            // The seven weak-action types all take 676. A type added to this group needs its own
            // line with 676; no existing entry covers it.
            typeToId[typeof(President.Models.MarkerWeakAction)] = 676;
            typeToId[typeof(President.Models.PlotMarkerWeakAction)] = 676;
            typeToId[typeof(President.Models.RemoveMarkerWeakAction)] = 676;
            typeToId[typeof(President.Models.PresidentWeakAction)] = 676;
            typeToId[typeof(President.Models.UserRelatedWeakAction)] = 676;
            typeToId[typeof(President.Models.NoneWeakAction)] = 676;
            typeToId[typeof(President.Models.TapWeakAction)] = 676;
        }

        /// <summary>
        /// Registers seventeen networking message types under 689, including the plain Msg type. It
        /// then begins the tutorial family at 895 with three entries, which the next ten methods
        /// continue.
        /// </summary>
        private static void RegisterTypeToId34() {
            // Every message type writes the same literal 689. With seventeen keys sharing one
            // number, the value alone cannot tell ActionMsg from UserMsg.
            typeToId[typeof(President.Networking.ActionMsg)] = 689;
            typeToId[typeof(President.Networking.ConnectionMsg)] = 689;
            typeToId[typeof(President.Networking.JoinMsg)] = 689;
            typeToId[typeof(President.Networking.JoinMultiMsg)] = 689;
            typeToId[typeof(President.Networking.JoinAttackMsg)] = 689;
            typeToId[typeof(President.Networking.JoinSocialMsg)] = 689;
            typeToId[typeof(President.Networking.LogMessagesMsg)] = 689;
            typeToId[typeof(President.Networking.MatchingCompleteMsg)] = 689;
            typeToId[typeof(President.Networking.MatchingRefreshMsg)] = 689;
            // Msg sits mid-list rather than first. Its position changes nothing, because each
            // message entry writes the same 689 and no value is counted from line order.
            typeToId[typeof(President.Networking.Msg)] = 689;
            typeToId[typeof(President.Networking.NoneMsg)] = 689;
            typeToId[typeof(President.Networking.MultiLeaveRoomMsg)] = 689;
            typeToId[typeof(President.Networking.MultiRoomMsg)] = 689;
            typeToId[typeof(President.Networking.RequestMessagesMsg)] = 689;
            typeToId[typeof(President.Networking.SocialLeaveRoomMsg)] = 689;
            typeToId[typeof(President.Networking.SocialRoomMsg)] = 689;
            typeToId[typeof(President.Networking.UserMsg)] = 689;
            // The tutorial family starts here and runs past the end of this method. Methods are
            // cut by a block size of twenty assignments, not by type family, so one family can
            // span many methods.
            typeToId[typeof(President.Tutorial.Defs.ActionSenderLocker)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ArrowInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ArrowOnUIInstruction)] = 895;
        }

        /// <summary>
        /// Adds twenty tutorial definition types at 895. With the three from the previous method,
        /// 23 tutorial keys are now registered.
        /// </summary>
        private static void RegisterTypeToId35() {
            // Store-related arrow instructions share 895 with the generic arrow instructions
            // above. The stored number does not separate arrows by target, so only the key type
            // tells them apart.
            typeToId[typeof(President.Tutorial.Defs.ArrowOnStoreCategoryInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ArrowOnStoreItemInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ArrowOnBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ArrowOnSkillBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ArrowOnGridInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ArrowOnBuildingBalloonInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ArrowOnMobInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ClearArrowsInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForDeployAttackerInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.EnterPromotionStateInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.AttackedMyCityInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.BalloonFalse)] = 895;
            typeToId[typeof(President.Tutorial.Defs.BalloonActive)] = 895;
            typeToId[typeof(President.Tutorial.Defs.BalloonFalseALL)] = 895;
            typeToId[typeof(President.Tutorial.Defs.BalloonActiveALL)] = 895;
            typeToId[typeof(President.Tutorial.Defs.AddBuildTimeInstructions)] = 895;
            typeToId[typeof(President.Tutorial.Defs.AddActiveSkillTimeInstructions)] = 895;
            typeToId[typeof(President.Tutorial.Defs.BuildingEffectInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.BuildingSpriteInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.CameraMoveInstruction)] = 895;
        }

        /// <summary>
        /// Adds twenty more tutorial types at 895, bringing the tutorial count in typeToId to 43 (3
        /// + 20 + 20).
        /// </summary>
        private static void RegisterTypeToId36() {
            typeToId[typeof(President.Tutorial.Defs.CameraMoveBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.CameraMoveSkillBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.GridInputSelectFieldInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.CameraShakeInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ViewModeOnInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ViewModeOffInstruction)] = 895;
            // Character creation, motion and destruction instructions all map to 895. Their order
            // here has no effect, since each line writes an independent literal.
            typeToId[typeof(President.Tutorial.Defs.CreateCharacterInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SetCharacterMotionInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.DestroyCharacterInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FadeOutPennyInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FadeOutDestroyInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FadeInPennyInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FadeInTalkmanInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ShowCoinEffectInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ShowBattlePointEffectInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ShowGoldPointEffectInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.CheckBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ConnectNearestRoadInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.InvokeEventPanelInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FadeInInstruction)] = 895;
        }

        /// <summary>
        /// Adds twenty tutorial types at 895, bringing the tutorial count to 63. Several type names
        /// here do not end in Instruction, yet they get the same number as those that do.
        /// </summary>
        private static void RegisterTypeToId37() {
            typeToId[typeof(President.Tutorial.Defs.FadeOutInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FeatureInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.LockFeatureInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.UnlockFeatureInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.LockAllFeatureInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.UnlockAllFeatureInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SceneCompleteInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SkipTutorialCompletedTargetBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SkipTutorialSoldoutTargetBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.LimitPlotCustomInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FinishNowOrWait)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FinishSessionInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FocusOnFingerPoint)] = 895;
            typeToId[typeof(President.Tutorial.Defs.HideFingerPoint)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FocusEffectBuilding)] = 895;
            typeToId[typeof(President.Tutorial.Defs.EndFocusEffect)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ForceCompletableInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ForceCollectableInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ForceBuyoutCompletableInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.LockGameUIInstruction)] = 895;
        }

        /// <summary>
        /// Adds twenty tutorial types at 895, bringing the tutorial count to 83. Paired lock and
        /// unlock types are separate keys and each must be present on its own.
        /// </summary>
        private static void RegisterTypeToId38() {
            typeToId[typeof(President.Tutorial.Defs.UnlockGameUIInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.LockGameUIInputInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.UnlockGameUIInputInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.LockGameUIElementInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.UnlockGameUIElementInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SetPlotGameUIInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.UnsetPlotGameUIInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ChangeUserName)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ResetUserName)] = 895;
            typeToId[typeof(President.Tutorial.Defs.LockPanelUISingle)] = 895;
            typeToId[typeof(President.Tutorial.Defs.LockPanelUI)] = 895;
            typeToId[typeof(President.Tutorial.Defs.UnLockPanelUI)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ShowLevelUpPanel)] = 895;
            typeToId[typeof(President.Tutorial.Defs.GoNextInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.GridFacadeNormalInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForGridFacadeNormalInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForGridFacadePlotInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.CreateHuntCatInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.InputNameInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.StopLevelUpInstructions)] = 895;
        }

        /// <summary>
        /// Adds twenty tutorial types at 895, bringing the tutorial count to 103.
        /// </summary>
        private static void RegisterTypeToId39() {
            typeToId[typeof(President.Tutorial.Defs.OpenLevelUpInstructions)] = 895;
            typeToId[typeof(President.Tutorial.Defs.UnLockInfoBtnInstructions)] = 895;
            typeToId[typeof(President.Tutorial.Defs.MessageInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.HideMessageInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.MissionStartInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.MissionFinishInstruction)] = 895;
            // MobInstruction and the add and remove mob types are registered independently. A
            // lookup for AddMobInstruction never falls back to the MobInstruction entry, because
            // Type keys match exactly.
            typeToId[typeof(President.Tutorial.Defs.MobInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.AddMobInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.RemoveMobInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.MobTapRewardEffectInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForMobBalloon)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForCloseMobBalloon)] = 895;
            typeToId[typeof(President.Tutorial.Defs.NothingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.NpcBuildInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PanelInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForPanelShowInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForPanelHideInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SwitchPanelActiveInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ShowPanelInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ShowMissionPanelInstruction)] = 895;
        }

        /// <summary>
        /// Adds twenty tutorial types at 895, bringing the tutorial count to 123.
        /// </summary>
        private static void RegisterTypeToId40() {
            typeToId[typeof(President.Tutorial.Defs.ShowBuildPanelInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.HidePanelInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.CrystalAddInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SetGoldOffsetInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PriceAddInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ItemAddInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.AddStorePriceInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PopulationAddInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ResetFistforwardPeopleInstruction)] = 895;
            // The four PreDownload types each have their own entry with the same 895, so removing
            // one line drops only that exact type from the map.
            typeToId[typeof(President.Tutorial.Defs.PreDownloadInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PreDownloadGachaInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PreDownloadBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PreDownloadBuildingIconInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PromoteInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.LockPromotionInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.UnlockPromotionInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PseudoAttackLoginInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PseudoLoginInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PvpShowBattleMembers)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PvpAddStorage)] = 895;
        }

        /// <summary>
        /// Adds twenty tutorial types at 895, bringing the tutorial count to 143.
        /// </summary>
        private static void RegisterTypeToId41() {
            typeToId[typeof(President.Tutorial.Defs.PvpUpdateStorage)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PvpShowMiniMissions)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SetFieldRangeInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ClearFieldRangeInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SetResourceLineInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ClearAllResourceLinesInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SelectBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.UnselectBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SelectTemporaryBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SingleLoginInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SkipInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SkipIfCompletedInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SkipIfChoosedCompanyInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PlayPartVoiceInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PlayTutorialOtherVoiceInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.PlayTutorialVoiceInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.StopTutorialVoiceInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ReleaseTutorialVoiceInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightOnGridPositionInstruction)] = 895;
        }

        /// <summary>
        /// Adds twenty tutorial types at 895, bringing the tutorial count to 163. Spelling in type
        /// names is kept as written, because each typeof must name an existing type for the file to
        /// compile.
        /// </summary>
        private static void RegisterTypeToId42() {
            typeToId[typeof(President.Tutorial.Defs.SpotlightOnBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ZoomBuildingInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ZoomBuildingDiffInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightOnTroubleeInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FocusNeedPowerBuilding)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FocusNeedWaterBuilding)] = 895;
            typeToId[typeof(President.Tutorial.Defs.FocusNeedEnergyBuilding)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightGrowingHouse)] = 895;
            typeToId[typeof(President.Tutorial.Defs.UnspotlightInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightOnNothing)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightMoveInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightAnimateInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightOnUI)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlistOnStoreBuildingItem)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlistOnStoreLandItem)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightOnStoreItem)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightOnStoreItemInfo)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightOnProduceItem)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightLandStoreItem)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotlightOnMobInstruction)] = 895;
        }

        /// <summary>
        /// Adds twenty tutorial types at 895, bringing the tutorial count to 183.
        /// </summary>
        private static void RegisterTypeToId43() {
            typeToId[typeof(President.Tutorial.Defs.ScheduleSelectStoreBuildingItemInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ScheduleSelectStoreGachaItemInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.HighLightStoreInfoInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ChangeStoreCategoryInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ScheduleSelectStoreLandItemInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.ScheduleSelectStoreCategoryInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.GoldmineInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForCreateGoldmineInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForDeleteGoldmineInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.StartCreateNpcMobInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.StopCreateNpcMobInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.SpotLightSurpriseInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.CheckGoldMineInstrucion)] = 895;
            typeToId[typeof(President.Tutorial.Defs.TimeScaleInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.TimeScaleSingleInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.TroubleInstructions)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitAnyInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForBuildingEvent)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForBuildingsEvent)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForBuyBuildingInstruction)] = 895;
        }

        /// <summary>
        /// Adds the last seventeen tutorial types at 895, so the family totals 200 keys (3 + 9 × 20
        /// + 17), all sharing one number. This block is the only one short of twenty.
        /// </summary>
        private static void RegisterTypeToId44() {
            typeToId[typeof(President.Tutorial.Defs.WaitForLoadFriendListInstrcution)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForMultiInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForMultiFinishInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForSecondsInstrcution)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForStateGachaInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForStateInGameInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForTouchInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForTouchBuilding)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForTouchFactoryBuilding)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForTouchBtnInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForViewModeOnInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitForClickButtonInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitGUIEventInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.MoveAndZoomInstructions)] = 895;
            typeToId[typeof(President.Tutorial.Defs.EndCameraInstructions)] = 895;
            // TutorialInstruction and WaitableInstruction take 895 like every specific
            // instruction. Keys match exact types, so these two entries do not cover any other
            // type. A newly added instruction type needs its own line.
            typeToId[typeof(President.Tutorial.Defs.TutorialInstruction)] = 895;
            typeToId[typeof(President.Tutorial.Defs.WaitableInstruction)] = 895;
        }

        /// <summary>
        /// Starts the one-number-per-type map. Ids rise by one per line from 1 to 19 here, and each
        /// later Direct method resumes at the next number: 20, 40, 60. Block N beyond the first
        /// covers 20N to 20N + 19. No type here receives 0.
        /// </summary>
        private static void RegisterTypeToIdDirect0() {
            // AssetIndex takes 1 and its nested Entry type takes 2. A nested type is a distinct
            // Type from its enclosing class, so it needs its own key and number.
            typeToIdDirect[typeof(President.Assets.AssetIndex)] = 1;
            typeToIdDirect[typeof(President.Assets.AssetIndex.Entry)] = 2;
            typeToIdDirect[typeof(Ref)] = 3;
            // Type keys compare exactly, so a lookup made with an object's GetType never reaches
            // this entry for a type that merely derives from or implements it. Such a lookup
            // returns this entry only when the Type passed is this one.
            typeToIdDirect[typeof(IObjDeserializable)] = 4;
            // Three types take consecutive ids 5 to 7. Every number is a literal rather than a
            // counter, so reordering lines keeps each type's id. Inserting a type between two
            // lines means picking an unused number by hand; shifting the ones below would change
            // them.
            typeToIdDirect[typeof(XorFloat)] = 5;
            typeToIdDirect[typeof(XorInt)] = 6;
            typeToIdDirect[typeof(XorLong)] = 7;
            // From 8 onward each entry in these Direct methods is a President.Models action type.
            // The run continues straight on from the asset and helper types at 1 to 7, with no
            // gap.
            typeToIdDirect[typeof(President.Models.AreaReleaseAction)] = 8;
            typeToIdDirect[typeof(President.Models.ExtendLandAction)] = 9;
            typeToIdDirect[typeof(President.Models.ExtendLandByCoinAction)] = 10;
            typeToIdDirect[typeof(President.Models.FinishAreaAbilityAction)] = 11;
            typeToIdDirect[typeof(President.Models.MeteoriteAction)] = 12;
            typeToIdDirect[typeof(President.Models.UpdateInsufficientResourcesAction)] = 13;
            // Types named Attacker... occupy 14 through 31, eighteen consecutive ids split six and
            // twelve across this method and the next. AttackerLevelUpAction at 60 is the one
            // exception.
            typeToIdDirect[typeof(President.Models.AttackerAction)] = 14;
            typeToIdDirect[typeof(President.Models.AttackerAttackBuildingAction)] = 15;
            typeToIdDirect[typeof(President.Models.AttackerAttackDefenderAction)] = 16;
            typeToIdDirect[typeof(President.Models.AttackerChangePathAction)] = 17;
            typeToIdDirect[typeof(President.Models.AttackerChangeTargetAction)] = 18;
            typeToIdDirect[typeof(President.Models.AttackerChangeTargetDefenderAction)] = 19;
        }

        /// <summary>
        /// Continues at 20, one past the previous method's last id of 19, and ends at 39. Keeping
        /// each block's first id equal to the previous block's last plus one is what makes the ids
        /// run without a gap.
        /// </summary>
        private static void RegisterTypeToIdDirect1() {
            typeToIdDirect[typeof(President.Models.AttackerCollectCoinAction)] = 20;
            typeToIdDirect[typeof(President.Models.AttackerCollectItemAction)] = 21;
            typeToIdDirect[typeof(President.Models.AttackerFinishAction)] = 22;
            typeToIdDirect[typeof(President.Models.AttackerGenerateAction)] = 23;
            typeToIdDirect[typeof(President.Models.AttackerMineDefenseAction)] = 24;
            typeToIdDirect[typeof(President.Models.AttackerOwnerLoginAction)] = 25;
            typeToIdDirect[typeof(President.Models.AttackerPutAction)] = 26;
            typeToIdDirect[typeof(President.Models.AttackerPutDefenderAction)] = 27;
            typeToIdDirect[typeof(President.Models.AttackerReportDefenseBuildingAction)] = 28;
            typeToIdDirect[typeof(President.Models.AttackerTakeHappeningAction)] = 29;
            typeToIdDirect[typeof(President.Models.AttackerBuildingBreakdownAction)] = 30;
            typeToIdDirect[typeof(President.Models.AttackerBuildingRecoveryAction)] = 31;
            // The five Boost... types take 32 through 36 in a contiguous run. Like every Direct
            // entry, each gets a number no other key in these methods uses.
            typeToIdDirect[typeof(President.Models.BoostActiveSkillAction)] = 32;
            typeToIdDirect[typeof(President.Models.BoostAllCoinAction)] = 33;
            typeToIdDirect[typeof(President.Models.BoostCoinAction)] = 34;
            typeToIdDirect[typeof(President.Models.BoostCollectItemAction)] = 35;
            typeToIdDirect[typeof(President.Models.BoostProductAction)] = 36;
            // Building delete, left and update actions take 37 to 39, ending this block exactly at
            // twenty entries (20 to 39).
            typeToIdDirect[typeof(President.Models.BuildingDeleteAction)] = 37;
            typeToIdDirect[typeof(President.Models.BuildingLeftAction)] = 38;
            typeToIdDirect[typeof(President.Models.BuildingUpdateAction)] = 39;
        }

        /// <summary>
        /// Continues at 40 and ends at 59, following the previous block's 39.
        /// </summary>
        private static void RegisterTypeToIdDirect2() {
            typeToIdDirect[typeof(President.Models.CollectAction)] = 40;
            typeToIdDirect[typeof(President.Models.FasterActiveSkillAction)] = 41;
            typeToIdDirect[typeof(President.Models.FasterBuildingCompleteWithTicketAction)] = 42;
            typeToIdDirect[typeof(President.Models.FasterCoinAction)] = 43;
            typeToIdDirect[typeof(President.Models.FasterCollectItemAction)] = 44;
            typeToIdDirect[typeof(President.Models.FasterProductAction)] = 45;
            // Ability and building finish actions take 46 to 49. Unlike typeToId, close relatives
            // here still get different numbers, so the id alone identifies the exact type.
            typeToIdDirect[typeof(President.Models.FinishAbilityAction)] = 46;
            typeToIdDirect[typeof(President.Models.FinishAttackAbilityAction)] = 47;
            typeToIdDirect[typeof(President.Models.FinishBuildingAction)] = 48;
            typeToIdDirect[typeof(President.Models.FinishBuildingNowAction)] = 49;
            // The eight ...HappeningAction types take 50 through 57 in a row. The preceding
            // FinishBuildingNowAction at 49 and the following MiningAction at 58 keep the run
            // gap-free.
            typeToIdDirect[typeof(President.Models.CancelHappeningAction)] = 50;
            typeToIdDirect[typeof(President.Models.CompleteHappeningAction)] = 51;
            typeToIdDirect[typeof(President.Models.FailHappeningAction)] = 52;
            typeToIdDirect[typeof(President.Models.FriendRescueHappeningAction)] = 53;
            typeToIdDirect[typeof(President.Models.PreventionHappeningAction)] = 54;
            typeToIdDirect[typeof(President.Models.RescueHappeningAction)] = 55;
            typeToIdDirect[typeof(President.Models.SendHappeningAction)] = 56;
            typeToIdDirect[typeof(President.Models.StartHappeningAction)] = 57;
            typeToIdDirect[typeof(President.Models.MiningAction)] = 58;
            typeToIdDirect[typeof(President.Models.OfflineCollectAction)] = 59;
        }

        /// <summary>
        /// Ends the Direct numbering in these methods with ids 60 through 79. Among the assignments
        /// here, 80 is the first number that no type has taken.
        /// </summary>
        private static void RegisterTypeToIdDirect3() {
            // AttackerLevelUpAction takes 60, far from the other Attacker... ids at 14 to 31. Ids
            // follow line order in these blocks rather than grouping every type that shares a name
            // prefix.
            typeToIdDirect[typeof(President.Models.AttackerLevelUpAction)] = 60;
            typeToIdDirect[typeof(President.Models.FasterLevelUpBuildingWithTicketAction)] = 61;
            typeToIdDirect[typeof(President.Models.FasterPromotionWithTicketAction)] = 62;
            typeToIdDirect[typeof(President.Models.FinishLevelUpBuildingAction)] = 63;
            typeToIdDirect[typeof(President.Models.FinishLevelUpBuildingWithGoldAction)] = 64;
            typeToIdDirect[typeof(President.Models.FinishPromotionBuildingAction)] = 65;
            typeToIdDirect[typeof(President.Models.FinishPromotionBuildingNowAction)] = 66;
            // Each plain action and its ...WithGold counterpart are separate types with adjacent
            // ids, for example 67 and 68 or 69 and 70. Keys compare exactly, so each one must be
            // registered.
            typeToIdDirect[typeof(President.Models.StartLevelUpBuildingAction)] = 67;
            typeToIdDirect[typeof(President.Models.StartLevelUpBuildingWithGoldAction)] = 68;
            typeToIdDirect[typeof(President.Models.StartPromotionBuildingAction)] = 69;
            typeToIdDirect[typeof(President.Models.StartPromotionBuildingWithGoldAction)] = 70;
            typeToIdDirect[typeof(President.Models.ReduceHappeningHPAction)] = 71;
            typeToIdDirect[typeof(President.Models.ReleaseBuildingAction)] = 72;
            typeToIdDirect[typeof(President.Models.ReleaseObjectAction)] = 73;
            typeToIdDirect[typeof(President.Models.ReleaseObjectWithGoldAction)] = 74;
            typeToIdDirect[typeof(President.Models.RepairBuildingAbilityAction)] = 75;
            typeToIdDirect[typeof(President.Models.RepairBuildingAbilityWithGoldAction)] = 76;
            typeToIdDirect[typeof(President.Models.StartBuildingAction)] = 77;
            typeToIdDirect[typeof(President.Models.StartBuildingWithGoldAction)] = 78;
            // BuyoutAction takes 79, the highest id in typeToIdDirect here. The four Direct
            // methods write the numbers 1 to 79, each exactly once.
            typeToIdDirect[typeof(President.Models.BuyoutAction)] = 79;
        }
    }
}
