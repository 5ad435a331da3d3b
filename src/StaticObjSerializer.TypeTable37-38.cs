/*
 * Fills the shared static typeTable with numbered ClassInfo records for forty tutorial types, in
 * slots 740 through 779, using two private static methods of the partial StaticObjSerializer
 * class. Each record links a slot number to a Type, a parameterless factory for one object and a
 * factory for a typed List with a given starting capacity. Code that holds only a slot number can
 * then build an instance or a list by calling the stored delegate. The two methods write separate
 * slots and read nothing, so their relative order does not matter, but both must have run before
 * those slots are looked up.
 */
using System.Collections.Generic;

namespace President
{
public partial class StaticObjSerializer {

	/// <summary>
	/// Registers slots 740 to 759, twenty in all. The first slot equals the method's suffix times
	/// twenty (37 × 20 = 740), and the next method continues at 760 with no gap. Writing by index
	/// replaces whatever was already in a slot, so running this again rewrites identical records,
	/// and a later registration that reuses one of these numbers would replace the record.
	/// </summary>
	private static void RegisterTypeTable37 () {
        
		// Each initializer sets three members: type, the runtime Type for the slot; constructor,
		// which returns a fresh default instance on every call; and listConstructor, whose int
		// argument only sets the List capacity. For example, listConstructor(3) gives an empty
		// List<FadeOutInstruction> with Count 0 and Capacity 3, and a negative argument makes the
		// List constructor throw ArgumentOutOfRangeException.
		typeTable[740] = new ClassInfo() { type = typeof(President.Tutorial.Defs.FadeOutInstruction), constructor = () => new President.Tutorial.Defs.FadeOutInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.FadeOutInstruction>(x)};
		// Unlike its neighbours, this slot's constructor delegate returns null rather than an
		// instance, so any caller that builds an object through slot 741 receives null and must
		// handle it. Its listConstructor still builds a real typed list, so lists of this type can
		// be created even though single objects cannot come from here.
		typeTable[741] = new ClassInfo() { type = typeof(President.Tutorial.Defs.FeatureInstruction), constructor = () => null, listConstructor = (int x) => new List<President.Tutorial.Defs.FeatureInstruction>(x)};
		typeTable[742] = new ClassInfo() { type = typeof(President.Tutorial.Defs.LockFeatureInstruction), constructor = () => new President.Tutorial.Defs.LockFeatureInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.LockFeatureInstruction>(x)};
		typeTable[743] = new ClassInfo() { type = typeof(President.Tutorial.Defs.UnlockFeatureInstruction), constructor = () => new President.Tutorial.Defs.UnlockFeatureInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.UnlockFeatureInstruction>(x)};
		typeTable[744] = new ClassInfo() { type = typeof(President.Tutorial.Defs.LockAllFeatureInstruction), constructor = () => new President.Tutorial.Defs.LockAllFeatureInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.LockAllFeatureInstruction>(x)};
		typeTable[745] = new ClassInfo() { type = typeof(President.Tutorial.Defs.UnlockAllFeatureInstruction), constructor = () => new President.Tutorial.Defs.UnlockAllFeatureInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.UnlockAllFeatureInstruction>(x)};
		typeTable[746] = new ClassInfo() { type = typeof(President.Tutorial.Defs.SceneCompleteInstruction), constructor = () => new President.Tutorial.Defs.SceneCompleteInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.SceneCompleteInstruction>(x)};
		typeTable[747] = new ClassInfo() { type = typeof(President.Tutorial.Defs.SkipTutorialCompletedTargetBuildingInstruction), constructor = () => new President.Tutorial.Defs.SkipTutorialCompletedTargetBuildingInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.SkipTutorialCompletedTargetBuildingInstruction>(x)};
		typeTable[748] = new ClassInfo() { type = typeof(President.Tutorial.Defs.SkipTutorialSoldoutTargetBuildingInstruction), constructor = () => new President.Tutorial.Defs.SkipTutorialSoldoutTargetBuildingInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.SkipTutorialSoldoutTargetBuildingInstruction>(x)};
		typeTable[749] = new ClassInfo() { type = typeof(President.Tutorial.Defs.LimitPlotCustomInstruction), constructor = () => new President.Tutorial.Defs.LimitPlotCustomInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.LimitPlotCustomInstruction>(x)};
		// FinishNowOrWait has the same three-member shape as the Instruction-suffixed entries. Any
		// code that stores or compares slot numbers depends on 750 staying bound to this type, so
		// renumbering an entry changes what that number resolves to.
		typeTable[750] = new ClassInfo() { type = typeof(President.Tutorial.Defs.FinishNowOrWait), constructor = () => new President.Tutorial.Defs.FinishNowOrWait(), listConstructor = (int x) => new List<President.Tutorial.Defs.FinishNowOrWait>(x)};
		typeTable[751] = new ClassInfo() { type = typeof(President.Tutorial.Defs.FinishSessionInstruction), constructor = () => new President.Tutorial.Defs.FinishSessionInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.FinishSessionInstruction>(x)};
		typeTable[752] = new ClassInfo() { type = typeof(President.Tutorial.Defs.FocusOnFingerPoint), constructor = () => new President.Tutorial.Defs.FocusOnFingerPoint(), listConstructor = (int x) => new List<President.Tutorial.Defs.FocusOnFingerPoint>(x)};
		typeTable[753] = new ClassInfo() { type = typeof(President.Tutorial.Defs.HideFingerPoint), constructor = () => new President.Tutorial.Defs.HideFingerPoint(), listConstructor = (int x) => new List<President.Tutorial.Defs.HideFingerPoint>(x)};
		typeTable[754] = new ClassInfo() { type = typeof(President.Tutorial.Defs.FocusEffectBuilding), constructor = () => new President.Tutorial.Defs.FocusEffectBuilding(), listConstructor = (int x) => new List<President.Tutorial.Defs.FocusEffectBuilding>(x)};
		typeTable[755] = new ClassInfo() { type = typeof(President.Tutorial.Defs.EndFocusEffect), constructor = () => new President.Tutorial.Defs.EndFocusEffect(), listConstructor = (int x) => new List<President.Tutorial.Defs.EndFocusEffect>(x)};
		typeTable[756] = new ClassInfo() { type = typeof(President.Tutorial.Defs.ForceCompletableInstruction), constructor = () => new President.Tutorial.Defs.ForceCompletableInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.ForceCompletableInstruction>(x)};
		typeTable[757] = new ClassInfo() { type = typeof(President.Tutorial.Defs.ForceCollectableInstruction), constructor = () => new President.Tutorial.Defs.ForceCollectableInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.ForceCollectableInstruction>(x)};
		typeTable[758] = new ClassInfo() { type = typeof(President.Tutorial.Defs.ForceBuyoutCompletableInstruction), constructor = () => new President.Tutorial.Defs.ForceBuyoutCompletableInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.ForceBuyoutCompletableInstruction>(x)};
		// Slot 759 closes this method's block of twenty. The matching unlock type follows at 760
		// in RegisterTypeTable38, so this lock and unlock pair spans both methods, and both
		// methods must run before both types can be found.
		typeTable[759] = new ClassInfo() { type = typeof(President.Tutorial.Defs.LockGameUIInstruction), constructor = () => new President.Tutorial.Defs.LockGameUIInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.LockGameUIInstruction>(x)};
	}

	/// <summary>
	/// Registers slots 760 to 779 (38 × 20 = 760), the block of twenty that follows
	/// RegisterTypeTable37. It shares only the typeTable field with that method and reads no entry,
	/// so the two can run in either order.
	/// </summary>
	private static void RegisterTypeTable38 () {

		// Every entry in this block returns a new instance from its constructor delegate, so no
		// slot here yields null the way slot 741 does.
		typeTable[760] = new ClassInfo() { type = typeof(President.Tutorial.Defs.UnlockGameUIInstruction), constructor = () => new President.Tutorial.Defs.UnlockGameUIInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.UnlockGameUIInstruction>(x)};
		typeTable[761] = new ClassInfo() { type = typeof(President.Tutorial.Defs.LockGameUIInputInstruction), constructor = () => new President.Tutorial.Defs.LockGameUIInputInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.LockGameUIInputInstruction>(x)};
		typeTable[762] = new ClassInfo() { type = typeof(President.Tutorial.Defs.UnlockGameUIInputInstruction), constructor = () => new President.Tutorial.Defs.UnlockGameUIInputInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.UnlockGameUIInputInstruction>(x)};
		typeTable[763] = new ClassInfo() { type = typeof(President.Tutorial.Defs.LockGameUIElementInstruction), constructor = () => new President.Tutorial.Defs.LockGameUIElementInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.LockGameUIElementInstruction>(x)};
		typeTable[764] = new ClassInfo() { type = typeof(President.Tutorial.Defs.UnlockGameUIElementInstruction), constructor = () => new President.Tutorial.Defs.UnlockGameUIElementInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.UnlockGameUIElementInstruction>(x)};
		typeTable[765] = new ClassInfo() { type = typeof(President.Tutorial.Defs.SetPlotGameUIInstruction), constructor = () => new President.Tutorial.Defs.SetPlotGameUIInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.SetPlotGameUIInstruction>(x)};
		typeTable[766] = new ClassInfo() { type = typeof(President.Tutorial.Defs.UnsetPlotGameUIInstruction), constructor = () => new President.Tutorial.Defs.UnsetPlotGameUIInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.UnsetPlotGameUIInstruction>(x)};
		// Each slot has its own lambdas, typed to its own class, so adding a type by copying a
		// line means changing all three occurrences of the class name. A name that is left
		// unchanged makes that slot create the wrong type.
		typeTable[767] = new ClassInfo() { type = typeof(President.Tutorial.Defs.ChangeUserName), constructor = () => new President.Tutorial.Defs.ChangeUserName(), listConstructor = (int x) => new List<President.Tutorial.Defs.ChangeUserName>(x)};
		typeTable[768] = new ClassInfo() { type = typeof(President.Tutorial.Defs.ResetUserName), constructor = () => new President.Tutorial.Defs.ResetUserName(), listConstructor = (int x) => new List<President.Tutorial.Defs.ResetUserName>(x)};
		typeTable[769] = new ClassInfo() { type = typeof(President.Tutorial.Defs.LockPanelUISingle), constructor = () => new President.Tutorial.Defs.LockPanelUISingle(), listConstructor = (int x) => new List<President.Tutorial.Defs.LockPanelUISingle>(x)};
		typeTable[770] = new ClassInfo() { type = typeof(President.Tutorial.Defs.LockPanelUI), constructor = () => new President.Tutorial.Defs.LockPanelUI(), listConstructor = (int x) => new List<President.Tutorial.Defs.LockPanelUI>(x)};
		typeTable[771] = new ClassInfo() { type = typeof(President.Tutorial.Defs.UnLockPanelUI), constructor = () => new President.Tutorial.Defs.UnLockPanelUI(), listConstructor = (int x) => new List<President.Tutorial.Defs.UnLockPanelUI>(x)};
		typeTable[772] = new ClassInfo() { type = typeof(President.Tutorial.Defs.ShowLevelUpPanel), constructor = () => new President.Tutorial.Defs.ShowLevelUpPanel(), listConstructor = (int x) => new List<President.Tutorial.Defs.ShowLevelUpPanel>(x)};
		typeTable[773] = new ClassInfo() { type = typeof(President.Tutorial.Defs.GoNextInstruction), constructor = () => new President.Tutorial.Defs.GoNextInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.GoNextInstruction>(x)};
		typeTable[774] = new ClassInfo() { type = typeof(President.Tutorial.Defs.GridFacadeNormalInstruction), constructor = () => new President.Tutorial.Defs.GridFacadeNormalInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.GridFacadeNormalInstruction>(x)};
		typeTable[775] = new ClassInfo() { type = typeof(President.Tutorial.Defs.WaitForGridFacadeNormalInstruction), constructor = () => new President.Tutorial.Defs.WaitForGridFacadeNormalInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.WaitForGridFacadeNormalInstruction>(x)};
		typeTable[776] = new ClassInfo() { type = typeof(President.Tutorial.Defs.WaitForGridFacadePlotInstruction), constructor = () => new President.Tutorial.Defs.WaitForGridFacadePlotInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.WaitForGridFacadePlotInstruction>(x)};
		typeTable[777] = new ClassInfo() { type = typeof(President.Tutorial.Defs.CreateHuntCatInstruction), constructor = () => new President.Tutorial.Defs.CreateHuntCatInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.CreateHuntCatInstruction>(x)};
		typeTable[778] = new ClassInfo() { type = typeof(President.Tutorial.Defs.InputNameInstruction), constructor = () => new President.Tutorial.Defs.InputNameInstruction(), listConstructor = (int x) => new List<President.Tutorial.Defs.InputNameInstruction>(x)};
		// Slot 779 is the last one this file fills. A type added after it belongs in a further
		// slot such as 780, because reusing a number here would overwrite the existing record.
		typeTable[779] = new ClassInfo() { type = typeof(President.Tutorial.Defs.StopLevelUpInstructions), constructor = () => new President.Tutorial.Defs.StopLevelUpInstructions(), listConstructor = (int x) => new List<President.Tutorial.Defs.StopLevelUpInstructions>(x)};
	}
	

}
}
