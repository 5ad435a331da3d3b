/*
 * Fills the shared static typeTable with forty ClassInfo entries, one per integer slot from 20 to
 * 59, so other code in StaticObjSerializer can go from a number to a description of a class. Each
 * ClassInfo holds three things for one class: a factory that builds a new instance, a factory that
 * builds a List of exactly that class from the argument x, and the Type itself. RegisterTypeTable1
 * fills slots 20 to 39 and RegisterTypeTable2 fills slots 40 to 59, so the two ranges meet without
 * overlapping. Both methods only write into typeTable, so it must already exist when they run, and
 * lookups of these slots depend on them having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using President.Models;

namespace President {
  public partial class StaticObjSerializer {

    /// <summary>
    /// Registers slots 20 through 39. Every entry repeats the same three-field block with only the
    /// class name changed, so adding a class means copying a block and giving it a number no other
    /// registration uses.
    /// </summary>
    private static void RegisterTypeTable1() {
      // Slot 20 shows the pattern. The constructor lambda returns a fresh object on every call.
      // listConstructor passes x straight to the List constructor, so the list is typed to this
      // concrete class and not to a base type. The type field lets a caller inspect or compare the
      // class without building an instance.
      typeTable[20] = new ClassInfo{
        constructor = () => new AttackerCollectCoinAction(),
        listConstructor = (x)  => new List<AttackerCollectCoinAction>(x),
        type = typeof(AttackerCollectCoinAction),
      };
      // The slot number is the only thing pairing a number with its class. Swapping two numbers
      // silently changes which class a lookup at each number yields, and nothing here checks that
      // numbers and classes stay matched.
      typeTable[21] = new ClassInfo{
        constructor = () => new AttackerCollectItemAction(),
        listConstructor = (x)  => new List<AttackerCollectItemAction>(x),
        type = typeof(AttackerCollectItemAction),
      };
      typeTable[22] = new ClassInfo{
        constructor = () => new AttackerFinishAction(),
        listConstructor = (x)  => new List<AttackerFinishAction>(x),
        type = typeof(AttackerFinishAction),
      };
      typeTable[23] = new ClassInfo{
        constructor = () => new AttackerGenerateAction(),
        listConstructor = (x)  => new List<AttackerGenerateAction>(x),
        type = typeof(AttackerGenerateAction),
      };
      typeTable[24] = new ClassInfo{
        constructor = () => new AttackerMineDefenseAction(),
        listConstructor = (x)  => new List<AttackerMineDefenseAction>(x),
        type = typeof(AttackerMineDefenseAction),
      };
      typeTable[25] = new ClassInfo{
        constructor = () => new AttackerOwnerLoginAction(),
        listConstructor = (x)  => new List<AttackerOwnerLoginAction>(x),
        type = typeof(AttackerOwnerLoginAction),
      };
      typeTable[26] = new ClassInfo{
        constructor = () => new AttackerPutAction(),
        listConstructor = (x)  => new List<AttackerPutAction>(x),
        type = typeof(AttackerPutAction),
      };
      typeTable[27] = new ClassInfo{
        constructor = () => new AttackerPutDefenderAction(),
        listConstructor = (x)  => new List<AttackerPutDefenderAction>(x),
        type = typeof(AttackerPutDefenderAction),
      };
      typeTable[28] = new ClassInfo{
        constructor = () => new AttackerReportDefenseBuildingAction(),
        listConstructor = (x)  => new List<AttackerReportDefenseBuildingAction>(x),
        type = typeof(AttackerReportDefenseBuildingAction),
      };
      typeTable[29] = new ClassInfo{
        constructor = () => new AttackerTakeHappeningAction(),
        listConstructor = (x)  => new List<AttackerTakeHappeningAction>(x),
        type = typeof(AttackerTakeHappeningAction),
      };
      // Slots 30 and 31 continue the run without a gap. Assigning to a slot that already holds an
      // entry replaces it, so if a number were duplicated, only the registration that executes
      // later would remain.
      typeTable[30] = new ClassInfo{
        constructor = () => new AttackerBuildingBreakdownAction(),
        listConstructor = (x)  => new List<AttackerBuildingBreakdownAction>(x),
        type = typeof(AttackerBuildingBreakdownAction),
      };
      typeTable[31] = new ClassInfo{
        constructor = () => new AttackerBuildingRecoveryAction(),
        listConstructor = (x)  => new List<AttackerBuildingRecoveryAction>(x),
        type = typeof(AttackerBuildingRecoveryAction),
      };
      typeTable[32] = new ClassInfo{
        constructor = () => new BoostActiveSkillAction(),
        listConstructor = (x)  => new List<BoostActiveSkillAction>(x),
        type = typeof(BoostActiveSkillAction),
      };
      typeTable[33] = new ClassInfo{
        constructor = () => new BoostAllCoinAction(),
        listConstructor = (x)  => new List<BoostAllCoinAction>(x),
        type = typeof(BoostAllCoinAction),
      };
      typeTable[34] = new ClassInfo{
        constructor = () => new BoostCoinAction(),
        listConstructor = (x)  => new List<BoostCoinAction>(x),
        type = typeof(BoostCoinAction),
      };
      typeTable[35] = new ClassInfo{
        constructor = () => new BoostCollectItemAction(),
        listConstructor = (x)  => new List<BoostCollectItemAction>(x),
        type = typeof(BoostCollectItemAction),
      };
      typeTable[36] = new ClassInfo{
        constructor = () => new BoostProductAction(),
        listConstructor = (x)  => new List<BoostProductAction>(x),
        type = typeof(BoostProductAction),
      };
      typeTable[37] = new ClassInfo{
        constructor = () => new BuildingDeleteAction(),
        listConstructor = (x)  => new List<BuildingDeleteAction>(x),
        type = typeof(BuildingDeleteAction),
      };
      typeTable[38] = new ClassInfo{
        constructor = () => new BuildingLeftAction(),
        listConstructor = (x)  => new List<BuildingLeftAction>(x),
        type = typeof(BuildingLeftAction),
      };
      // Slot 39 is the last one this method sets. Slot 40 onward belongs to RegisterTypeTable2, so
      // extending this method past 39 would overwrite entries from that range, depending on which
      // method runs last.
      typeTable[39] = new ClassInfo{
        constructor = () => new BuildingUpdateAction(),
        listConstructor = (x)  => new List<BuildingUpdateAction>(x),
        type = typeof(BuildingUpdateAction),
      };
    }
    /// <summary>
    /// Registers slots 40 through 59 in the same way. It reads nothing that RegisterTypeTable1
    /// sets, so the two methods need no order between them, only an existing typeTable.
    /// </summary>
    private static void RegisterTypeTable2() {
      typeTable[40] = new ClassInfo{
        constructor = () => new CollectAction(),
        listConstructor = (x)  => new List<CollectAction>(x),
        type = typeof(CollectAction),
      };
      typeTable[41] = new ClassInfo{
        constructor = () => new FasterActiveSkillAction(),
        listConstructor = (x)  => new List<FasterActiveSkillAction>(x),
        type = typeof(FasterActiveSkillAction),
      };
      typeTable[42] = new ClassInfo{
        constructor = () => new FasterBuildingCompleteWithTicketAction(),
        listConstructor = (x)  => new List<FasterBuildingCompleteWithTicketAction>(x),
        type = typeof(FasterBuildingCompleteWithTicketAction),
      };
      typeTable[43] = new ClassInfo{
        constructor = () => new FasterCoinAction(),
        listConstructor = (x)  => new List<FasterCoinAction>(x),
        type = typeof(FasterCoinAction),
      };
      typeTable[44] = new ClassInfo{
        constructor = () => new FasterCollectItemAction(),
        listConstructor = (x)  => new List<FasterCollectItemAction>(x),
        type = typeof(FasterCollectItemAction),
      };
      typeTable[45] = new ClassInfo{
        constructor = () => new FasterProductAction(),
        listConstructor = (x)  => new List<FasterProductAction>(x),
        type = typeof(FasterProductAction),
      };
      typeTable[46] = new ClassInfo{
        constructor = () => new FinishAbilityAction(),
        listConstructor = (x)  => new List<FinishAbilityAction>(x),
        type = typeof(FinishAbilityAction),
      };
      typeTable[47] = new ClassInfo{
        constructor = () => new FinishAttackAbilityAction(),
        listConstructor = (x)  => new List<FinishAttackAbilityAction>(x),
        type = typeof(FinishAttackAbilityAction),
      };
      typeTable[48] = new ClassInfo{
        constructor = () => new FinishBuildingAction(),
        listConstructor = (x)  => new List<FinishBuildingAction>(x),
        type = typeof(FinishBuildingAction),
      };
      typeTable[49] = new ClassInfo{
        constructor = () => new FinishBuildingNowAction(),
        listConstructor = (x)  => new List<FinishBuildingNowAction>(x),
        type = typeof(FinishBuildingNowAction),
      };
      // Slots 50 to 57 hold consecutively numbered related classes. Each block is independent, so
      // deleting one leaves a hole at its number rather than shifting the later classes down.
      typeTable[50] = new ClassInfo{
        constructor = () => new CancelHappeningAction(),
        listConstructor = (x)  => new List<CancelHappeningAction>(x),
        type = typeof(CancelHappeningAction),
      };
      typeTable[51] = new ClassInfo{
        constructor = () => new CompleteHappeningAction(),
        listConstructor = (x)  => new List<CompleteHappeningAction>(x),
        type = typeof(CompleteHappeningAction),
      };
      typeTable[52] = new ClassInfo{
        constructor = () => new FailHappeningAction(),
        listConstructor = (x)  => new List<FailHappeningAction>(x),
        type = typeof(FailHappeningAction),
      };
      typeTable[53] = new ClassInfo{
        constructor = () => new FriendRescueHappeningAction(),
        listConstructor = (x)  => new List<FriendRescueHappeningAction>(x),
        type = typeof(FriendRescueHappeningAction),
      };
      typeTable[54] = new ClassInfo{
        constructor = () => new PreventionHappeningAction(),
        listConstructor = (x)  => new List<PreventionHappeningAction>(x),
        type = typeof(PreventionHappeningAction),
      };
      typeTable[55] = new ClassInfo{
        constructor = () => new RescueHappeningAction(),
        listConstructor = (x)  => new List<RescueHappeningAction>(x),
        type = typeof(RescueHappeningAction),
      };
      typeTable[56] = new ClassInfo{
        constructor = () => new SendHappeningAction(),
        listConstructor = (x)  => new List<SendHappeningAction>(x),
        type = typeof(SendHappeningAction),
      };
      typeTable[57] = new ClassInfo{
        constructor = () => new StartHappeningAction(),
        listConstructor = (x)  => new List<StartHappeningAction>(x),
        type = typeof(StartHappeningAction),
      };
      typeTable[58] = new ClassInfo{
        constructor = () => new MiningAction(),
        listConstructor = (x)  => new List<MiningAction>(x),
        type = typeof(MiningAction),
      };
      // Slot 59 is the highest number assigned here, which gives forty entries across the two
      // methods (20 to 59 inclusive).
      typeTable[59] = new ClassInfo{
        constructor = () => new OfflineCollectAction(),
        listConstructor = (x)  => new List<OfflineCollectAction>(x),
        type = typeof(OfflineCollectAction),
      };
    }

  }
}
