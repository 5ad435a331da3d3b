/*
 * Builds, once per application domain, the table that links types to numeric ids for
 * StaticObjSerializer: the static constructor calls a long fixed sequence of registration methods
 * and only then sets enabled. Each RegisterTypeToId method writes one batch of entries into
 * typeToId, keyed by a Type object and holding an int id. Most ids stand for a family of types
 * rather than one type. The many action types all get 105, event models 197, target data 201,
 * area-ability models 209, abilities 360, building-ability models 222, building models 236,
 * promotion models 239 and conditions 278. A handful of types get an id of their own: 1 to 7, 196,
 * 214, 242 and 243.
 */
namespace President
{

public partial class StaticObjSerializer {
  /// <summary>
  /// Runs once, before the first access to any static member of StaticObjSerializer or the creation
  /// of its first instance, so every registration below has run before other code in the class can
  /// read typeToId. If any registration throws, enabled is never set, and the runtime raises a
  /// TypeInitializationException on every later attempt to use the class.
  /// </summary>
  static StaticObjSerializer() {
    // The type-to-id batches run in ascending order from 0 through 44. Batches 0 to 15 below write
    // nineteen entries in the first batch and twenty in each of the rest, 319 in all.
    RegisterTypeToId0();
    RegisterTypeToId1();
    RegisterTypeToId2();
    RegisterTypeToId3();
    RegisterTypeToId4();
    RegisterTypeToId5();
    RegisterTypeToId6();
    RegisterTypeToId7();
    RegisterTypeToId8();
    RegisterTypeToId9();
    RegisterTypeToId10();
    RegisterTypeToId11();
    RegisterTypeToId12();
    RegisterTypeToId13();
    RegisterTypeToId14();
    RegisterTypeToId15();
    RegisterTypeToId16();
    RegisterTypeToId17();
    RegisterTypeToId18();
    RegisterTypeToId19();
    RegisterTypeToId20();
    RegisterTypeToId21();
    RegisterTypeToId22();
    RegisterTypeToId23();
    RegisterTypeToId24();
    RegisterTypeToId25();
    RegisterTypeToId26();
    RegisterTypeToId27();
    RegisterTypeToId28();
    RegisterTypeToId29();
    RegisterTypeToId30();
    RegisterTypeToId31();
    RegisterTypeToId32();
    RegisterTypeToId33();
    RegisterTypeToId34();
    RegisterTypeToId35();
    RegisterTypeToId36();
    RegisterTypeToId37();
    RegisterTypeToId38();
    RegisterTypeToId39();
    RegisterTypeToId40();
    RegisterTypeToId41();
    RegisterTypeToId42();
    RegisterTypeToId43();
    RegisterTypeToId44();
    // The Direct series starts only after all 45 RegisterTypeToId calls have returned, so it runs
    // after every typeToId entry those calls write.
    RegisterTypeToIdDirect0();
    RegisterTypeToIdDirect1();
    RegisterTypeToIdDirect2();
    RegisterTypeToIdDirect3();
    RegisterTypeToIdDirect4();
    RegisterTypeToIdDirect5();
    RegisterTypeToIdDirect6();
    RegisterTypeToIdDirect7();
    RegisterTypeToIdDirect8();
    RegisterTypeToIdDirect9();
    RegisterTypeToIdDirect10();
    RegisterTypeToIdDirect11();
    RegisterTypeToIdDirect12();
    RegisterTypeToIdDirect13();
    RegisterTypeToIdDirect14();
    RegisterTypeToIdDirect15();
    RegisterTypeToIdDirect16();
    RegisterTypeToIdDirect17();
    RegisterTypeToIdDirect18();
    RegisterTypeToIdDirect19();
    RegisterTypeToIdDirect20();
    RegisterTypeToIdDirect21();
    RegisterTypeToIdDirect22();
    RegisterTypeToIdDirect23();
    RegisterTypeToIdDirect24();
    RegisterTypeToIdDirect25();
    RegisterTypeToIdDirect26();
    RegisterTypeToIdDirect27();
    RegisterTypeToIdDirect28();
    RegisterTypeToIdDirect29();
    RegisterTypeToIdDirect30();
    RegisterTypeToIdDirect31();
    RegisterTypeToIdDirect32();
    RegisterTypeToIdDirect33();
    RegisterTypeToIdDirect34();
    RegisterTypeToIdDirect35();
    RegisterTypeToIdDirect36();
    RegisterTypeToIdDirect37();
    RegisterTypeToIdDirect38();
    RegisterTypeToIdDirect39();
    RegisterTypeToIdDirect40();
    RegisterTypeToIdDirect41();
    RegisterTypeToIdDirect42();
    RegisterTypeToIdDirect43();
    RegisterTypeToIdDirect44();
    // The Table series, also numbered 0 through 44, is the last group of calls before enabled is
    // set.
    RegisterTypeTable0();
    RegisterTypeTable1();
    RegisterTypeTable2();
    RegisterTypeTable3();
    RegisterTypeTable4();
    RegisterTypeTable5();
    RegisterTypeTable6();
    RegisterTypeTable7();
    RegisterTypeTable8();
    RegisterTypeTable9();
    RegisterTypeTable10();
    RegisterTypeTable11();
    RegisterTypeTable12();
    RegisterTypeTable13();
    RegisterTypeTable14();
    RegisterTypeTable15();
    RegisterTypeTable16();
    RegisterTypeTable17();
    RegisterTypeTable18();
    RegisterTypeTable19();
    RegisterTypeTable20();
    RegisterTypeTable21();
    RegisterTypeTable22();
    RegisterTypeTable23();
    RegisterTypeTable24();
    RegisterTypeTable25();
    RegisterTypeTable26();
    RegisterTypeTable27();
    RegisterTypeTable28();
    RegisterTypeTable29();
    RegisterTypeTable30();
    RegisterTypeTable31();
    RegisterTypeTable32();
    RegisterTypeTable33();
    RegisterTypeTable34();
    RegisterTypeTable35();
    RegisterTypeTable36();
    RegisterTypeTable37();
    RegisterTypeTable38();
    RegisterTypeTable39();
    RegisterTypeTable40();
    RegisterTypeTable41();
    RegisterTypeTable42();
    RegisterTypeTable43();
    RegisterTypeTable44();
    // Set as the final statement, after all 135 registration calls, so enabled being true means
    // every one of those calls returned without throwing.
    enabled = true;
  }

  /// <summary>
  /// Registers the lowest ids. Seven core types get distinct ids 1 through 7 in the order written,
  /// and then the first action types all share 105.
  /// </summary>
  private static void RegisterTypeToId0() {
    // Worked example: a lookup with typeof(President.Assets.AssetIndex) yields 1, and a lookup
    // with its nested Entry type yields 2. These two are the only President.Assets keys in these
    // batches.
    typeToId[typeof(President.Assets.AssetIndex)] = 1;
    typeToId[typeof(President.Assets.AssetIndex.Entry)] = 2;
    // Ref, IObjDeserializable and the three Xor types are written unqualified, so the compiler
    // resolves them from the enclosing President namespace or the global namespace.
    // IObjDeserializable is an interface, and its own Type is the key for 4.
    typeToId[typeof(Ref)] = 3;
    typeToId[typeof(IObjDeserializable)] = 4;
    typeToId[typeof(XorFloat)] = 5;
    typeToId[typeof(XorInt)] = 6;
    typeToId[typeof(XorLong)] = 7;
    // From here on, ids stop being unique per type. AreaReleaseAction and the eleven entries after
    // it in this batch all map to 105, so the id alone cannot tell which of these classes a value
    // belongs to.
    typeToId[typeof(President.Models.AreaReleaseAction)] = 105;
    typeToId[typeof(President.Models.ExtendLandAction)] = 105;
    typeToId[typeof(President.Models.ExtendLandByCoinAction)] = 105;
    typeToId[typeof(President.Models.FinishAreaAbilityAction)] = 105;
    typeToId[typeof(President.Models.MeteoriteAction)] = 105;
    typeToId[typeof(President.Models.UpdateInsufficientResourcesAction)] = 105;
    typeToId[typeof(President.Models.AttackerAction)] = 105;
    typeToId[typeof(President.Models.AttackerAttackBuildingAction)] = 105;
    typeToId[typeof(President.Models.AttackerAttackDefenderAction)] = 105;
    typeToId[typeof(President.Models.AttackerChangePathAction)] = 105;
    typeToId[typeof(President.Models.AttackerChangeTargetAction)] = 105;
    typeToId[typeof(President.Models.AttackerChangeTargetDefenderAction)] = 105;
  }

  /// <summary>
  /// Continues the 105 family with twenty more action types, mostly attacker, boost and building
  /// actions. A new action type added here with 105 joins the same family, and a different number
  /// would set it apart from all of these.
  /// </summary>
  private static void RegisterTypeToId1() {
    typeToId[typeof(President.Models.AttackerCollectCoinAction)] = 105;
    typeToId[typeof(President.Models.AttackerCollectItemAction)] = 105;
    typeToId[typeof(President.Models.AttackerFinishAction)] = 105;
    typeToId[typeof(President.Models.AttackerGenerateAction)] = 105;
    typeToId[typeof(President.Models.AttackerMineDefenseAction)] = 105;
    typeToId[typeof(President.Models.AttackerOwnerLoginAction)] = 105;
    typeToId[typeof(President.Models.AttackerPutAction)] = 105;
    typeToId[typeof(President.Models.AttackerPutDefenderAction)] = 105;
    typeToId[typeof(President.Models.AttackerReportDefenseBuildingAction)] = 105;
    typeToId[typeof(President.Models.AttackerTakeHappeningAction)] = 105;
    typeToId[typeof(President.Models.AttackerBuildingBreakdownAction)] = 105;
    typeToId[typeof(President.Models.AttackerBuildingRecoveryAction)] = 105;
    typeToId[typeof(President.Models.BoostActiveSkillAction)] = 105;
    typeToId[typeof(President.Models.BoostAllCoinAction)] = 105;
    typeToId[typeof(President.Models.BoostCoinAction)] = 105;
    typeToId[typeof(President.Models.BoostCollectItemAction)] = 105;
    typeToId[typeof(President.Models.BoostProductAction)] = 105;
    typeToId[typeof(President.Models.BuildingDeleteAction)] = 105;
    typeToId[typeof(President.Models.BuildingLeftAction)] = 105;
    typeToId[typeof(President.Models.BuildingUpdateAction)] = 105;
  }

  /// <summary>
  /// Twenty more 105 entries, covering collect, faster, finish and happening actions. For example,
  /// typeof(President.Models.MiningAction) and typeof(President.Models.CancelHappeningAction) both
  /// yield 105.
  /// </summary>
  private static void RegisterTypeToId2() {
    typeToId[typeof(President.Models.CollectAction)] = 105;
    typeToId[typeof(President.Models.FasterActiveSkillAction)] = 105;
    typeToId[typeof(President.Models.FasterBuildingCompleteWithTicketAction)] = 105;
    typeToId[typeof(President.Models.FasterCoinAction)] = 105;
    typeToId[typeof(President.Models.FasterCollectItemAction)] = 105;
    typeToId[typeof(President.Models.FasterProductAction)] = 105;
    typeToId[typeof(President.Models.FinishAbilityAction)] = 105;
    typeToId[typeof(President.Models.FinishAttackAbilityAction)] = 105;
    typeToId[typeof(President.Models.FinishBuildingAction)] = 105;
    typeToId[typeof(President.Models.FinishBuildingNowAction)] = 105;
    typeToId[typeof(President.Models.CancelHappeningAction)] = 105;
    typeToId[typeof(President.Models.CompleteHappeningAction)] = 105;
    typeToId[typeof(President.Models.FailHappeningAction)] = 105;
    typeToId[typeof(President.Models.FriendRescueHappeningAction)] = 105;
    typeToId[typeof(President.Models.PreventionHappeningAction)] = 105;
    typeToId[typeof(President.Models.RescueHappeningAction)] = 105;
    typeToId[typeof(President.Models.SendHappeningAction)] = 105;
    typeToId[typeof(President.Models.StartHappeningAction)] = 105;
    typeToId[typeof(President.Models.MiningAction)] = 105;
    typeToId[typeof(President.Models.OfflineCollectAction)] = 105;
  }

  /// <summary>
  /// Twenty more 105 entries for level-up, promotion, release, repair and start-building actions.
  /// The batch ends with BuyoutAction, and the rest of the buyout actions follow in the next batch
  /// under the same id.
  /// </summary>
  private static void RegisterTypeToId3() {
    typeToId[typeof(President.Models.AttackerLevelUpAction)] = 105;
    typeToId[typeof(President.Models.FasterLevelUpBuildingWithTicketAction)] = 105;
    typeToId[typeof(President.Models.FasterPromotionWithTicketAction)] = 105;
    typeToId[typeof(President.Models.FinishLevelUpBuildingAction)] = 105;
    typeToId[typeof(President.Models.FinishLevelUpBuildingWithGoldAction)] = 105;
    typeToId[typeof(President.Models.FinishPromotionBuildingAction)] = 105;
    typeToId[typeof(President.Models.FinishPromotionBuildingNowAction)] = 105;
    typeToId[typeof(President.Models.StartLevelUpBuildingAction)] = 105;
    typeToId[typeof(President.Models.StartLevelUpBuildingWithGoldAction)] = 105;
    typeToId[typeof(President.Models.StartPromotionBuildingAction)] = 105;
    typeToId[typeof(President.Models.StartPromotionBuildingWithGoldAction)] = 105;
    typeToId[typeof(President.Models.ReduceHappeningHPAction)] = 105;
    typeToId[typeof(President.Models.ReleaseBuildingAction)] = 105;
    typeToId[typeof(President.Models.ReleaseObjectAction)] = 105;
    typeToId[typeof(President.Models.ReleaseObjectWithGoldAction)] = 105;
    typeToId[typeof(President.Models.RepairBuildingAbilityAction)] = 105;
    typeToId[typeof(President.Models.RepairBuildingAbilityWithGoldAction)] = 105;
    typeToId[typeof(President.Models.StartBuildingAction)] = 105;
    typeToId[typeof(President.Models.StartBuildingWithGoldAction)] = 105;
    typeToId[typeof(President.Models.BuyoutAction)] = 105;
  }

  /// <summary>
  /// Twenty more 105 entries: the remaining buyout actions and the event-panel types.
  /// EventPanelStart has no Action suffix yet still receives 105, so what places a type in a family
  /// is the number written here, not the name.
  /// </summary>
  private static void RegisterTypeToId4() {
    typeToId[typeof(President.Models.CancelBuyoutAction)] = 105;
    typeToId[typeof(President.Models.CancelBuyoutByUserAction)] = 105;
    typeToId[typeof(President.Models.FinishBoostBuyoutAction)] = 105;
    typeToId[typeof(President.Models.FinishBuyoutAction)] = 105;
    typeToId[typeof(President.Models.FinishBuyoutByUserAction)] = 105;
    typeToId[typeof(President.Models.OpposedBuyoutAction)] = 105;
    typeToId[typeof(President.Models.RemoveBuyoutAction)] = 105;
    typeToId[typeof(President.Models.StartBuyoutByUserAction)] = 105;
    typeToId[typeof(President.Models.StartBuyoutAction)] = 105;
    typeToId[typeof(President.Models.BasicEventPanelAction)] = 105;
    typeToId[typeof(President.Models.BuildingEventPanelAction)] = 105;
    typeToId[typeof(President.Models.EventPanelBombAction)] = 105;
    typeToId[typeof(President.Models.EventPanelBuildingChaneOwnerAction)] = 105;
    typeToId[typeof(President.Models.EventPanelBuildingLevelMaxAction)] = 105;
    typeToId[typeof(President.Models.EventPanelBuildingLevelOneAction)] = 105;
    typeToId[typeof(President.Models.EventPanelCoinDecreaseAction)] = 105;
    typeToId[typeof(President.Models.EventPanelCoinHalfAction)] = 105;
    typeToId[typeof(President.Models.EventPanelCoinIncreaseAction)] = 105;
    typeToId[typeof(President.Models.EventPanelCoinZeroAction)] = 105;
    typeToId[typeof(President.Models.EventPanelStart)] = 105;
  }

  /// <summary>
  /// Twenty more 105 entries. ErrorAction is written unqualified, and SocialGoBackAction comes from
  /// President.Models.Actions.FriendSocial, yet both get the same 105 as their neighbours. The id
  /// therefore does not depend on which namespace a type lives in.
  /// </summary>
  private static void RegisterTypeToId5() {
    typeToId[typeof(President.Models.SingleUserCoinEventPanelAction)] = 105;
    typeToId[typeof(President.Models.BuildingAction)] = 105;
    typeToId[typeof(President.Models.CombinedAction)] = 105;
    typeToId[typeof(President.Models.DoubleVersionAction)] = 105;
    typeToId[typeof(ErrorAction)] = 105;
    typeToId[typeof(President.Models.PresidentAction)] = 105;
    typeToId[typeof(President.Models.NoneAction)] = 105;
    typeToId[typeof(President.Models.SingleVersionAction)] = 105;
    typeToId[typeof(President.Models.HelpSendAction)] = 105;
    typeToId[typeof(President.Models.HelpRecvAction)] = 105;
    typeToId[typeof(President.Models.HuntMissTapAction)] = 105;
    typeToId[typeof(President.Models.HuntSendAction)] = 105;
    typeToId[typeof(President.Models.HuntSyncAction)] = 105;
    typeToId[typeof(President.Models.HuntTapAction)] = 105;
    typeToId[typeof(President.Models.HuntUpdateAction)] = 105;
    typeToId[typeof(President.Models.SocialBeginWriteMessage)] = 105;
    typeToId[typeof(President.Models.SocialCapsuleSelectAction)] = 105;
    typeToId[typeof(President.Models.SocialEndWriteMessage)] = 105;
    typeToId[typeof(President.Models.SocialFallDownAction)] = 105;
    typeToId[typeof(President.Models.Actions.FriendSocial.SocialGoBackAction)] = 105;
  }

  /// <summary>
  /// Twenty more 105 entries for social, surprise, mission, mob and move-happening actions. As
  /// before, each key is a distinct Type, and only the value is shared.
  /// </summary>
  private static void RegisterTypeToId6() {
    typeToId[typeof(President.Models.SocialMoveVisitorAction)] = 105;
    typeToId[typeof(President.Models.SocialOpenCapsulAction)] = 105;
    typeToId[typeof(President.Models.SocialSendMessageAction)] = 105;
    typeToId[typeof(President.Models.SocialThankYouAction)] = 105;
    typeToId[typeof(President.Models.SurpriseCompleteAction)] = 105;
    typeToId[typeof(President.Models.SurpriseOpenAction)] = 105;
    typeToId[typeof(President.Models.SurpriseSendAction)] = 105;
    typeToId[typeof(President.Models.SurpriseTapAction)] = 105;
    typeToId[typeof(President.Models.DeliveryMissionAction)] = 105;
    typeToId[typeof(President.Models.FinishMissionAction)] = 105;
    typeToId[typeof(President.Models.StartMissionAction)] = 105;
    typeToId[typeof(President.Models.UpdateLastPeopleAction)] = 105;
    typeToId[typeof(President.Models.UpdateMissionAction)] = 105;
    typeToId[typeof(President.Models.CollectMobAction)] = 105;
    typeToId[typeof(President.Models.SocialMobRewardNotifyAction)] = 105;
    typeToId[typeof(President.Models.MoveHappeningCompleteAction)] = 105;
    typeToId[typeof(President.Models.MoveHappeningCreateAction)] = 105;
    typeToId[typeof(President.Models.MoveHappeningDestroyEndAction)] = 105;
    typeToId[typeof(President.Models.MoveHappeningDestroyStartAction)] = 105;
    typeToId[typeof(President.Models.MoveHappeningFailedAction)] = 105;
  }

  /// <summary>
  /// Twenty more 105 entries for the last move-happening actions, mini-missions, and item
  /// collection and production. The batch closes with the first skill-style actions, such as
  /// AreaBuildingBoostCoinAction and CollectMerchantCoinAction.
  /// </summary>
  private static void RegisterTypeToId7() {
    typeToId[typeof(President.Models.MoveHappeningMoveAction)] = 105;
    typeToId[typeof(President.Models.MoveHappeningMoveDestoryedAction)] = 105;
    typeToId[typeof(President.Models.MoveHappeningSupportAction)] = 105;
    typeToId[typeof(President.Models.FinishMiniMissionAction)] = 105;
    typeToId[typeof(President.Models.CollectItemOfflineAction)] = 105;
    typeToId[typeof(President.Models.CollectItemAction)] = 105;
    typeToId[typeof(President.Models.TutorialCollectItemAction)] = 105;
    typeToId[typeof(President.Models.FinishProductItemAction)] = 105;
    typeToId[typeof(President.Models.StartProductItemAction)] = 105;
    typeToId[typeof(President.Models.StartProductItemWithGoldAction)] = 105;
    typeToId[typeof(President.Models.UpgradeProductItemAction)] = 105;
    typeToId[typeof(President.Models.AreaBuildingBoostCoinAction)] = 105;
    typeToId[typeof(President.Models.AreaBuildingResetCoinAction)] = 105;
    typeToId[typeof(President.Models.AutoCollectOtherSkillAction)] = 105;
    typeToId[typeof(President.Models.BoostActiveSkillCoolTimeAction)] = 105;
    typeToId[typeof(President.Models.BoostBuildingCompleteTimeAction)] = 105;
    typeToId[typeof(President.Models.BoostBuildingCompleteTimePercentAction)] = 105;
    typeToId[typeof(President.Models.CancelBuyoutSkillAction)] = 105;
    typeToId[typeof(President.Models.ChangeBuyoutCoinAction)] = 105;
    typeToId[typeof(President.Models.CollectMerchantCoinAction)] = 105;
  }

  /// <summary>
  /// Twenty more 105 entries, all skill-style actions such as CollectTaxAction, the GetCoin
  /// variants and RandomMeteoriteAction.
  /// </summary>
  private static void RegisterTypeToId8() {
    typeToId[typeof(President.Models.CollectTaxAction)] = 105;
    typeToId[typeof(President.Models.CompleteBuildingRandomAction)] = 105;
    typeToId[typeof(President.Models.ContractMerchantAction)] = 105;
    typeToId[typeof(President.Models.DefenseMeteoriteAction)] = 105;
    typeToId[typeof(President.Models.DestroyBuildingObjectRandomAction)] = 105;
    typeToId[typeof(President.Models.FeverMiningActiveSkillAction)] = 105;
    typeToId[typeof(President.Models.FinishAllProductGenerateItemAction)] = 105;
    typeToId[typeof(President.Models.GetCoinActiveSkillAction)] = 105;
    typeToId[typeof(President.Models.GetCoinAreaBuildingIdsAction)] = 105;
    typeToId[typeof(President.Models.GetCoinNumberOfCommercialAction)] = 105;
    typeToId[typeof(President.Models.GetCoinRangeBuildingTypeAction)] = 105;
    typeToId[typeof(President.Models.GetCoinRangePeopleAction)] = 105;
    typeToId[typeof(President.Models.GetCoinRangeSquareAction)] = 105;
    typeToId[typeof(President.Models.GetCoinTotalPeopleAction)] = 105;
    typeToId[typeof(President.Models.GetRandomItemActiveSkillAction)] = 105;
    typeToId[typeof(President.Models.HighSpeedCollectCoinAction)] = 105;
    typeToId[typeof(President.Models.MoveCoinToPvPAction)] = 105;
    typeToId[typeof(President.Models.RandomMeteoriteAction)] = 105;
    typeToId[typeof(President.Models.SnatchBuildingActiveSkillAction)] = 105;
    typeToId[typeof(President.Models.StartGenerateAttackerActiveSkillAction)] = 105;
  }

  /// <summary>
  /// Closes the 105 family and opens two more ids in the same batch, so a batch is not tied to a
  /// single id. StorageBuildingBuyWithGoldAction comes from President.Models.Actions.Storage, and
  /// the team, level-up, reservation and VIP actions also get 105 before the new ids begin.
  /// </summary>
  private static void RegisterTypeToId9() {
    typeToId[typeof(President.Models.TakeHappeningAction)] = 105;
    typeToId[typeof(President.Models.TakePvPEventSkillAction)] = 105;
    typeToId[typeof(President.Models.StorageBuildingAddByRangeAction)] = 105;
    typeToId[typeof(President.Models.StorageBuildingAddAction)] = 105;
    typeToId[typeof(President.Models.Actions.Storage.StorageBuildingBuyWithGoldAction)] = 105;
    typeToId[typeof(President.Models.StorageBuildingConvertAction)] = 105;
    typeToId[typeof(President.Models.StorageBuildingRemoveAction)] = 105;
    typeToId[typeof(President.Models.StorageBuildingSellAction)] = 105;
    typeToId[typeof(President.Models.FinishInTeamAction)] = 105;
    typeToId[typeof(President.Models.ProgressInTeamAction)] = 105;
    typeToId[typeof(President.Models.CompleteSceneAction)] = 105;
    typeToId[typeof(President.Models.LevelUpAction)] = 105;
    typeToId[typeof(President.Models.ExecuteReservationAction)] = 105;
    typeToId[typeof(President.Models.SellItemAction)] = 105;
    typeToId[typeof(President.Models.TeamLevelUpAction)] = 105;
    typeToId[typeof(President.Models.VipLevelUpAction)] = 105;
    // TournamentStatus, from President.Models.Apis, is the only type in these batches keyed to
    // 196.
    typeToId[typeof(President.Models.Apis.TournamentStatus)] = 196;
    // EventModel, NotImplEventModel and ShopEventModel share 197, and CaptureEventModel joins them
    // at the start of the next batch.
    typeToId[typeof(President.Models.EventModel)] = 197;
    typeToId[typeof(President.Models.NotImplEventModel)] = 197;
    typeToId[typeof(President.Models.ShopEventModel)] = 197;
  }

  /// <summary>
  /// Finishes the 197 group with CaptureEventModel, then fills four more ids. Seven target-data
  /// types get 201, six area-ability models get 209, RectArea alone gets 214, and the first five
  /// ability classes get 360.
  /// </summary>
  private static void RegisterTypeToId10() {
    typeToId[typeof(President.Models.CaptureEventModel)] = 197;
    typeToId[typeof(President.Models.TargetData)] = 201;
    typeToId[typeof(President.Models.NoneTargetData)] = 201;
    typeToId[typeof(President.Models.CaptureFirstTargetData)] = 201;
    typeToId[typeof(President.Models.CaptureAmountTargetData)] = 201;
    typeToId[typeof(President.Models.CaptureEvolutionTargetData)] = 201;
    typeToId[typeof(President.Models.CaptureGenreCompleteTargetData)] = 201;
    typeToId[typeof(President.Models.CaptureAllCompleteTargetData)] = 201;
    typeToId[typeof(President.Models.NoneAreaAbilityModel)] = 209;
    typeToId[typeof(President.Models.AreaAbilityModel)] = 209;
    typeToId[typeof(President.Models.ChangeBuyoutRateAbilityModel)] = 209;
    typeToId[typeof(President.Models.ContractMerchantAbilityModel)] = 209;
    typeToId[typeof(President.Models.MeteoriteAbilityModel)] = 209;
    typeToId[typeof(President.Models.MovePriceChangeAbilityModel)] = 209;
    // RectArea is the only key mapped to 214. It sits between the area-ability models and the
    // ability classes.
    typeToId[typeof(President.Models.RectArea)] = 214;
    // The ability classes from President.Models.abilities take 360, a larger number than the 222,
    // 236 and 239 written just after them, so the ids do not rise steadily down the batches.
    // DefenderAbility, the sixth class with 360, opens the next batch.
    typeToId[typeof(President.Models.abilities.HappeningAbility)] = 360;
    typeToId[typeof(President.Models.abilities.CollectCoinAbility)] = 360;
    typeToId[typeof(President.Models.abilities.CollectItemAbility)] = 360;
    typeToId[typeof(President.Models.abilities.AttackHeadOfficeAbility)] = 360;
    typeToId[typeof(President.Models.abilities.AttackAroundDefenseBuildingAbility)] = 360;
  }

  /// <summary>
  /// After DefenderAbility closes the 360 group, thirteen building-ability models share 222, four
  /// building models share 236, and the first two promotion models take 239.
  /// </summary>
  private static void RegisterTypeToId11() {
    typeToId[typeof(President.Models.abilities.DefenderAbility)] = 360;
    // NoneAbilityModel and BuildingAbilityModel lead a run of building-ability models that all
    // receive 222. The area-ability models earlier got 209, so the two kinds of ability model stay
    // apart.
    typeToId[typeof(President.Models.NoneAbilityModel)] = 222;
    typeToId[typeof(President.Models.BuildingAbilityModel)] = 222;
    typeToId[typeof(President.Models.NotAvailableBuildingAbilityModel)] = 222;
    typeToId[typeof(President.Models.RepairableAbilityModel)] = 222;
    typeToId[typeof(President.Models.HighSpeedCollectAbilityModel)] = 222;
    typeToId[typeof(President.Models.FireBuildingAbilityModel)] = 222;
    typeToId[typeof(President.Models.MonsterBrokenBuildingAbilityModel)] = 222;
    typeToId[typeof(President.Models.MonsterHalfBrokenBuildingAbilityModel)] = 222;
    typeToId[typeof(President.Models.AutoCollectOtherBuildingAbilityModel)] = 222;
    typeToId[typeof(President.Models.AttackerBuildingAbilityModel)] = 222;
    typeToId[typeof(President.Models.BrokenBuildingAbilityModel)] = 222;
    typeToId[typeof(President.Models.DefenseBuildingAbilityModel)] = 222;
    typeToId[typeof(President.Models.GenerateAttackerAbilityModel)] = 222;
    // BuildingModel, NoneBuildingModel, BaseBuildingModel and BlankBuildingModel all take 236.
    typeToId[typeof(President.Models.BuildingModel)] = 236;
    typeToId[typeof(President.Models.NoneBuildingModel)] = 236;
    typeToId[typeof(President.Models.BaseBuildingModel)] = 236;
    typeToId[typeof(President.Models.BlankBuildingModel)] = 236;
    // NoneBuildingPromotionModel and BuildingPromotionModel start the 239 group, and
    // LevelUpPromotionModel and NormalBuildingPromotionModel complete it in the next batch, four
    // types in all.
    typeToId[typeof(President.Models.NoneBuildingPromotionModel)] = 239;
    typeToId[typeof(President.Models.BuildingPromotionModel)] = 239;
  }

  /// <summary>
  /// Completes the promotion models at 239 and gives ColorModel and CommentModel ids of their own.
  /// It then starts the condition family at 278, which fills the rest of this batch and all of the
  /// next three.
  /// </summary>
  private static void RegisterTypeToId12() {
    typeToId[typeof(President.Models.LevelUpPromotionModel)] = 239;
    typeToId[typeof(President.Models.NormalBuildingPromotionModel)] = 239;
    // ColorModel (242) and CommentModel (243) are, along with ids 1 to 7, 196 and 214, the only
    // ids in these batches that belong to a single type.
    typeToId[typeof(President.Models.ColorModel)] = 242;
    typeToId[typeof(President.Models.CommentModel)] = 243;
    // Every condition type from here to PopulationCondition at the end of RegisterTypeToId15 maps
    // to 278. That is seventy-six keys, including the general Condition and NoneCondition, all
    // resolving to one id.
    typeToId[typeof(President.Models.BuildingCondition)] = 278;
    typeToId[typeof(President.Models.StartPlotBuildingCondition)] = 278;
    typeToId[typeof(President.Models.MoveBuildingCondition)] = 278;
    typeToId[typeof(President.Models.ReleaseObstacleCondition)] = 278;
    typeToId[typeof(President.Models.CompleteBuildingCategoryGroupCondition)] = 278;
    typeToId[typeof(President.Models.PromoteBuildingCondition)] = 278;
    typeToId[typeof(President.Models.FindBuildingCondition)] = 278;
    typeToId[typeof(President.Models.FindBuildingParamCondition)] = 278;
    typeToId[typeof(President.Models.IsConnectToRoadBuildingCondition)] = 278;
    typeToId[typeof(President.Models.IsNotConnectToRoadBuildingCondition)] = 278;
    typeToId[typeof(President.Models.CreateBuildingCondition)] = 278;
    typeToId[typeof(President.Models.ReadyBuildingCondition)] = 278;
    typeToId[typeof(President.Models.CompleteBuildingCondition)] = 278;
    typeToId[typeof(President.Models.ReleaseBuildingCondition)] = 278;
    typeToId[typeof(President.Models.EntryBuildingCondition)] = 278;
    typeToId[typeof(President.Models.EntryObjectCondition)] = 278;
  }

  /// <summary>
  /// Twenty more 278 entries. Several keys, such as HasPlaceFieldtypeBuilding and
  /// BuildingToProgressTime, lack a Condition suffix but still get 278. The general Condition type
  /// is registered in the middle of the batch, which makes no difference to the value it gets.
  /// </summary>
  private static void RegisterTypeToId13() {
    typeToId[typeof(President.Models.RankUpBuildingCondition)] = 278;
    typeToId[typeof(President.Models.LevelUpBuildingCondition)] = 278;
    typeToId[typeof(President.Models.HasBrokenCondition)] = 278;
    typeToId[typeof(President.Models.HasNotBrokenCondition)] = 278;
    typeToId[typeof(President.Models.PassiveSkillBuildingCondition)] = 278;
    typeToId[typeof(President.Models.HasPlaceFieldtypeBuilding)] = 278;
    typeToId[typeof(President.Models.TargetBuildingCondtion)] = 278;
    typeToId[typeof(President.Models.BuildingPeopleCondtion)] = 278;
    typeToId[typeof(President.Models.BuildingHasEffectiveBuildingId)] = 278;
    typeToId[typeof(President.Models.BuildingHasEffectiveBuildingType)] = 278;
    typeToId[typeof(President.Models.BuildingHasSupportBuildingType)] = 278;
    typeToId[typeof(President.Models.BuildingHasSupportBuildingId)] = 278;
    typeToId[typeof(President.Models.BuildingCanEvolveHouse)] = 278;
    typeToId[typeof(President.Models.BuildingHasOverPeopleRate)] = 278;
    typeToId[typeof(President.Models.BuildingToProgressTime)] = 278;
    typeToId[typeof(President.Models.BuildingFromProgressTime)] = 278;
    typeToId[typeof(President.Models.PlaceFieldTypeBuildingCondition)] = 278;
    typeToId[typeof(President.Models.NotImplementedCondition)] = 278;
    typeToId[typeof(President.Models.Condition)] = 278;
    typeToId[typeof(President.Models.TargetUserCondtion)] = 278;
  }

  /// <summary>
  /// Twenty more 278 entries for mission, area, scene, currency, people, level, resource, land,
  /// buyout and view-page conditions.
  /// </summary>
  private static void RegisterTypeToId14() {
    typeToId[typeof(President.Models.MissionCondition)] = 278;
    typeToId[typeof(President.Models.AreaCondition)] = 278;
    typeToId[typeof(President.Models.SceneCondition)] = 278;
    typeToId[typeof(President.Models.CoinCondition)] = 278;
    typeToId[typeof(President.Models.BattlePointCondition)] = 278;
    typeToId[typeof(President.Models.GoldCondition)] = 278;
    typeToId[typeof(President.Models.ItemCondition)] = 278;
    typeToId[typeof(President.Models.PeopleCondition)] = 278;
    typeToId[typeof(President.Models.NoneCondition)] = 278;
    typeToId[typeof(President.Models.UnderValuePopulationCondition)] = 278;
    typeToId[typeof(President.Models.PeopleRangeCondition)] = 278;
    typeToId[typeof(President.Models.LevelCondition)] = 278;
    typeToId[typeof(President.Models.ElectricityCondition)] = 278;
    typeToId[typeof(President.Models.WaterCondition)] = 278;
    typeToId[typeof(President.Models.LandRangeCondition)] = 278;
    typeToId[typeof(President.Models.BuyoutCondition)] = 278;
    typeToId[typeof(President.Models.BuyoutBattleFirstCondition)] = 278;
    typeToId[typeof(President.Models.BuyoutBattleLastCondition)] = 278;
    typeToId[typeof(President.Models.ViewPageCondition)] = 278;
    typeToId[typeof(President.Models.LessWaterCondition)] = 278;
  }

  /// <summary>
  /// The last twenty 278 entries in these batches, ending with PopulationCondition. When this
  /// method returns, the static constructor moves on to RegisterTypeToId16.
  /// </summary>
  private static void RegisterTypeToId15() {
    typeToId[typeof(President.Models.LessElectricityCondition)] = 278;
    typeToId[typeof(President.Models.LessResourcesCondition)] = 278;
    typeToId[typeof(President.Models.EnoughWaterCondition)] = 278;
    typeToId[typeof(President.Models.EnoughElectricityCondition)] = 278;
    typeToId[typeof(President.Models.EnoughResourcesCondition)] = 278;
    typeToId[typeof(President.Models.LessCoinCondition)] = 278;
    typeToId[typeof(President.Models.HappeningCondition)] = 278;
    typeToId[typeof(President.Models.CreateHappeningCondition)] = 278;
    typeToId[typeof(President.Models.CompleteHappeningCondition)] = 278;
    typeToId[typeof(President.Models.ProductCondition)] = 278;
    typeToId[typeof(President.Models.CreateProductCondition)] = 278;
    typeToId[typeof(President.Models.CompleteProductCondition)] = 278;
    typeToId[typeof(President.Models.FollowCondition)] = 278;
    typeToId[typeof(President.Models.SendGiftCondition)] = 278;
    typeToId[typeof(President.Models.NeverCondition)] = 278;
    typeToId[typeof(President.Models.TapObstacleCondition)] = 278;
    typeToId[typeof(President.Models.RateCondition)] = 278;
    typeToId[typeof(President.Models.HasHappeningCondition)] = 278;
    typeToId[typeof(President.Models.TravelCondition)] = 278;
    typeToId[typeof(President.Models.PopulationCondition)] = 278;
  }

}
}
