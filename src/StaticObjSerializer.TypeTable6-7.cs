/*
 * Fills consecutive integer slots of the shared typeTable, one slot per concrete action type, so
 * that code holding only a slot number can create an instance of that type, create a typed list of
 * it, or read its System.Type. Each entry is a ClassInfo holding three parts: a parameterless
 * factory delegate, a list factory that passes its single argument straight to the List<T>
 * constructor, and the type itself. RegisterTypeTable6 writes slots 120 to 139 and
 * RegisterTypeTable7 writes slots 140 to 159, twenty each. A slot holds one of these entries only
 * after the method that writes it has run.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Hashtable = System.Collections.Hashtable;

using President.Models;
using President;


namespace President {
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Writes slots 120 to 139. Each assignment replaces whatever the slot held before, so
		/// writing a number twice, here or in another registration method, keeps only the last
		/// entry.
		/// </summary>
		private static void RegisterTypeTable6()
		{
			// The pattern for every line below: constructor returns a fresh
			// SocialMoveVisitorAction, listConstructor(x) returns new
			// List<SocialMoveVisitorAction>(x), and type lets a caller compare or report the type
			// without building an instance.
			typeTable [120] = new ClassInfo () { constructor = () => new SocialMoveVisitorAction(), listConstructor = (x) => new List<SocialMoveVisitorAction>(x), type = typeof(SocialMoveVisitorAction) };
			typeTable [121] = new ClassInfo () { constructor = () => new SocialOpenCapsulAction(), listConstructor = (x) => new List<SocialOpenCapsulAction>(x), type = typeof(SocialOpenCapsulAction) };
			typeTable [122] = new ClassInfo () { constructor = () => new SocialSendMessageAction(), listConstructor = (x) => new List<SocialSendMessageAction>(x), type = typeof(SocialSendMessageAction) };
			typeTable [123] = new ClassInfo () { constructor = () => new SocialThankYouAction(), listConstructor = (x) => new List<SocialThankYouAction>(x), type = typeof(SocialThankYouAction) };
			typeTable [124] = new ClassInfo () { constructor = () => new SurpriseCompleteAction(), listConstructor = (x) => new List<SurpriseCompleteAction>(x), type = typeof(SurpriseCompleteAction) };
			typeTable [125] = new ClassInfo () { constructor = () => new SurpriseOpenAction(), listConstructor = (x) => new List<SurpriseOpenAction>(x), type = typeof(SurpriseOpenAction) };
			typeTable [126] = new ClassInfo () { constructor = () => new SurpriseSendAction(), listConstructor = (x) => new List<SurpriseSendAction>(x), type = typeof(SurpriseSendAction) };
			typeTable [127] = new ClassInfo () { constructor = () => new SurpriseTapAction(), listConstructor = (x) => new List<SurpriseTapAction>(x), type = typeof(SurpriseTapAction) };
			// Mission actions take slots 128 to 132. The numbers follow one another with no gaps,
			// so slot 128 maps to DeliveryMissionAction and slot 132 to UpdateMissionAction.
			typeTable [128] = new ClassInfo () { constructor = () => new DeliveryMissionAction(), listConstructor = (x) => new List<DeliveryMissionAction>(x), type = typeof(DeliveryMissionAction) };
			typeTable [129] = new ClassInfo () { constructor = () => new FinishMissionAction(), listConstructor = (x) => new List<FinishMissionAction>(x), type = typeof(FinishMissionAction) };
			typeTable [130] = new ClassInfo () { constructor = () => new StartMissionAction(), listConstructor = (x) => new List<StartMissionAction>(x), type = typeof(StartMissionAction) };
			typeTable [131] = new ClassInfo () { constructor = () => new UpdateLastPeopleAction(), listConstructor = (x) => new List<UpdateLastPeopleAction>(x), type = typeof(UpdateLastPeopleAction) };
			typeTable [132] = new ClassInfo () { constructor = () => new UpdateMissionAction(), listConstructor = (x) => new List<UpdateMissionAction>(x), type = typeof(UpdateMissionAction) };
			// Slot 133 is a worked case: typeTable[133].constructor() yields a new
			// CollectMobAction, and typeTable[133].listConstructor(x) yields a
			// List<CollectMobAction> built from x.
			typeTable [133] = new ClassInfo () { constructor = () => new CollectMobAction(), listConstructor = (x) => new List<CollectMobAction>(x), type = typeof(CollectMobAction) };
			typeTable [134] = new ClassInfo () { constructor = () => new SocialMobRewardNotifyAction(), listConstructor = (x) => new List<SocialMobRewardNotifyAction>(x), type = typeof(SocialMobRewardNotifyAction) };
			// The MoveHappening types start here at 135. The group continues past the end of this
			// method into slots 140 to 142 in RegisterTypeTable7, so both methods must run before
			// the whole group can be resolved.
			typeTable [135] = new ClassInfo () { constructor = () => new MoveHappeningCompleteAction(), listConstructor = (x) => new List<MoveHappeningCompleteAction>(x), type = typeof(MoveHappeningCompleteAction) };
			typeTable [136] = new ClassInfo () { constructor = () => new MoveHappeningCreateAction(), listConstructor = (x) => new List<MoveHappeningCreateAction>(x), type = typeof(MoveHappeningCreateAction) };
			typeTable [137] = new ClassInfo () { constructor = () => new MoveHappeningDestroyEndAction(), listConstructor = (x) => new List<MoveHappeningDestroyEndAction>(x), type = typeof(MoveHappeningDestroyEndAction) };
			typeTable [138] = new ClassInfo () { constructor = () => new MoveHappeningDestroyStartAction(), listConstructor = (x) => new List<MoveHappeningDestroyStartAction>(x), type = typeof(MoveHappeningDestroyStartAction) };
			// Slot 139 closes this block. The next method starts at 140, so the two blocks neither
			// overlap nor leave a gap.
			typeTable [139] = new ClassInfo () { constructor = () => new MoveHappeningFailedAction(), listConstructor = (x) => new List<MoveHappeningFailedAction>(x), type = typeof(MoveHappeningFailedAction) };
		}

		/// <summary>
		/// Writes slots 140 to 159 and follows the same rule as RegisterTypeTable6: one type per
		/// slot, and a later write to the same slot wins.
		/// </summary>
		private static void RegisterTypeTable7()
		{
			// These three slots finish the MoveHappening group begun at 135.
			typeTable [140] = new ClassInfo () { constructor = () => new MoveHappeningMoveAction(), listConstructor = (x) => new List<MoveHappeningMoveAction>(x), type = typeof(MoveHappeningMoveAction) };
			// The type name is used exactly as declared. Each lambda must name the same type as
			// the type field on its line, or the object created for a slot would not match the
			// type reported for it.
			typeTable [141] = new ClassInfo () { constructor = () => new MoveHappeningMoveDestoryedAction(), listConstructor = (x) => new List<MoveHappeningMoveDestoryedAction>(x), type = typeof(MoveHappeningMoveDestoryedAction) };
			typeTable [142] = new ClassInfo () { constructor = () => new MoveHappeningSupportAction(), listConstructor = (x) => new List<MoveHappeningSupportAction>(x), type = typeof(MoveHappeningSupportAction) };
			typeTable [143] = new ClassInfo () { constructor = () => new FinishMiniMissionAction(), listConstructor = (x) => new List<FinishMiniMissionAction>(x), type = typeof(FinishMiniMissionAction) };
			// Slots 144 to 146 hold the item-collection actions. The tutorial variant is a
			// separate class with its own slot, not a flag on CollectItemAction.
			typeTable [144] = new ClassInfo () { constructor = () => new CollectItemOfflineAction(), listConstructor = (x) => new List<CollectItemOfflineAction>(x), type = typeof(CollectItemOfflineAction) };
			typeTable [145] = new ClassInfo () { constructor = () => new CollectItemAction(), listConstructor = (x) => new List<CollectItemAction>(x), type = typeof(CollectItemAction) };
			typeTable [146] = new ClassInfo () { constructor = () => new TutorialCollectItemAction(), listConstructor = (x) => new List<TutorialCollectItemAction>(x), type = typeof(TutorialCollectItemAction) };
			// Slots 147 to 150 hold the product-item actions. The gold variant of the start action
			// has its own number, 149, distinct from the plain start action at 148.
			typeTable [147] = new ClassInfo () { constructor = () => new FinishProductItemAction(), listConstructor = (x) => new List<FinishProductItemAction>(x), type = typeof(FinishProductItemAction) };
			typeTable [148] = new ClassInfo () { constructor = () => new StartProductItemAction(), listConstructor = (x) => new List<StartProductItemAction>(x), type = typeof(StartProductItemAction) };
			typeTable [149] = new ClassInfo () { constructor = () => new StartProductItemWithGoldAction(), listConstructor = (x) => new List<StartProductItemWithGoldAction>(x), type = typeof(StartProductItemWithGoldAction) };
			typeTable [150] = new ClassInfo () { constructor = () => new UpgradeProductItemAction(), listConstructor = (x) => new List<UpgradeProductItemAction>(x), type = typeof(UpgradeProductItemAction) };
			// Slots 151 to 160 are not all written here: 151 to 159 cover the building, skill and
			// coin actions, and this method's last write is slot 159.
			typeTable [151] = new ClassInfo () { constructor = () => new AreaBuildingBoostCoinAction(), listConstructor = (x) => new List<AreaBuildingBoostCoinAction>(x), type = typeof(AreaBuildingBoostCoinAction) };
			typeTable [152] = new ClassInfo () { constructor = () => new AreaBuildingResetCoinAction(), listConstructor = (x) => new List<AreaBuildingResetCoinAction>(x), type = typeof(AreaBuildingResetCoinAction) };
			typeTable [153] = new ClassInfo () { constructor = () => new AutoCollectOtherSkillAction(), listConstructor = (x) => new List<AutoCollectOtherSkillAction>(x), type = typeof(AutoCollectOtherSkillAction) };
			typeTable [154] = new ClassInfo () { constructor = () => new BoostActiveSkillCoolTimeAction(), listConstructor = (x) => new List<BoostActiveSkillCoolTimeAction>(x), type = typeof(BoostActiveSkillCoolTimeAction) };
			typeTable [155] = new ClassInfo () { constructor = () => new BoostBuildingCompleteTimeAction(), listConstructor = (x) => new List<BoostBuildingCompleteTimeAction>(x), type = typeof(BoostBuildingCompleteTimeAction) };
			typeTable [156] = new ClassInfo () { constructor = () => new BoostBuildingCompleteTimePercentAction(), listConstructor = (x) => new List<BoostBuildingCompleteTimePercentAction>(x), type = typeof(BoostBuildingCompleteTimePercentAction) };
			typeTable [157] = new ClassInfo () { constructor = () => new CancelBuyoutSkillAction(), listConstructor = (x) => new List<CancelBuyoutSkillAction>(x), type = typeof(CancelBuyoutSkillAction) };
			typeTable [158] = new ClassInfo () { constructor = () => new ChangeBuyoutCoinAction(), listConstructor = (x) => new List<ChangeBuyoutCoinAction>(x), type = typeof(ChangeBuyoutCoinAction) };
			// Slot 159 is the highest index written in this file. Moving any registered type to
			// another number changes which object a stored number produces.
			typeTable [159] = new ClassInfo () { constructor = () => new CollectMerchantCoinAction(), listConstructor = (x) => new List<CollectMerchantCoinAction>(x), type = typeof(CollectMerchantCoinAction) };
		}
	}
}
