/*
 * Fills forty slots of the shared typeTable, ids 700 to 739, each with a ClassInfo that pairs a
 * parameterless factory, a factory for an empty typed list of a requested capacity, and the
 * matching System.Type. RegisterTypeTable35 writes ids 700 to 719 and RegisterTypeTable36 writes
 * ids 720 to 739. The two methods touch disjoint slots, so they can run in either order. Code
 * holding only a numeric id can then create an instance, or a List<T> with the right element type,
 * without naming the class. A lookup for one of these ids finds an entry only after the method
 * covering that id has run.
 */
using System.Collections.Generic;
using President.Tutorial.Defs;
namespace President {
	public partial class StaticObjSerializer {
		/// <summary>
		/// Writes twenty consecutive ids with no gaps. Assigning through the indexer replaces
		/// whatever the slot already held, so calling this again leaves each slot with a fresh
		/// entry of the same shape rather than adding a second one.
		/// </summary>
		static void	RegisterTypeTable35() {
			// Worked example: typeTable[700].listConstructor(16) returns a new
			// List<ArrowOnStoreCategoryInstruction> with Count 0 and Capacity 16. An argument of 0
			// gives an empty list that grows on its first Add. A negative argument makes the List
			// constructor throw ArgumentOutOfRangeException.
			typeTable[700] = new ClassInfo() {constructor = () => new ArrowOnStoreCategoryInstruction(), listConstructor = (int x) => new List<ArrowOnStoreCategoryInstruction>(x), type = typeof(ArrowOnStoreCategoryInstruction)};
			typeTable[701] = new ClassInfo() {constructor = () => new ArrowOnStoreItemInstruction(), listConstructor = (int x) => new List<ArrowOnStoreItemInstruction>(x), type = typeof(ArrowOnStoreItemInstruction)};
			typeTable[702] = new ClassInfo() {constructor = () => new ArrowOnBuildingInstruction(), listConstructor = (int x) => new List<ArrowOnBuildingInstruction>(x), type = typeof(ArrowOnBuildingInstruction)};
			typeTable[703] = new ClassInfo() {constructor = () => new ArrowOnSkillBuildingInstruction(), listConstructor = (int x) => new List<ArrowOnSkillBuildingInstruction>(x), type = typeof(ArrowOnSkillBuildingInstruction)};
			typeTable[704] = new ClassInfo() {constructor = () => new ArrowOnGridInstruction(), listConstructor = (int x) => new List<ArrowOnGridInstruction>(x), type = typeof(ArrowOnGridInstruction)};
			typeTable[705] = new ClassInfo() {constructor = () => new ArrowOnBuildingBalloonInstruction(), listConstructor = (int x) => new List<ArrowOnBuildingBalloonInstruction>(x), type = typeof(ArrowOnBuildingBalloonInstruction)};
			// Every id in this block names a different class, so reading back the type field of
			// any one id here identifies a single class.
			typeTable[706] = new ClassInfo() {constructor = () => new ArrowOnMobInstruction(), listConstructor = (int x) => new List<ArrowOnMobInstruction>(x), type = typeof(ArrowOnMobInstruction)};
			typeTable[707] = new ClassInfo() {constructor = () => new ClearArrowsInstruction(), listConstructor = (int x) => new List<ClearArrowsInstruction>(x), type = typeof(ClearArrowsInstruction)};
			typeTable[708] = new ClassInfo() {constructor = () => new WaitForDeployAttackerInstruction(), listConstructor = (int x) => new List<WaitForDeployAttackerInstruction>(x), type = typeof(WaitForDeployAttackerInstruction)};
			typeTable[709] = new ClassInfo() {constructor = () => new EnterPromotionStateInstruction(), listConstructor = (int x) => new List<EnterPromotionStateInstruction>(x), type = typeof(EnterPromotionStateInstruction)};
			typeTable[710] = new ClassInfo() {constructor = () => new AttackedMyCityInstruction(), listConstructor = (int x) => new List<AttackedMyCityInstruction>(x), type = typeof(AttackedMyCityInstruction)};
			typeTable[711] = new ClassInfo() {constructor = () => new BalloonFalse(), listConstructor = (int x) => new List<BalloonFalse>(x), type = typeof(BalloonFalse)};
			typeTable[712] = new ClassInfo() {constructor = () => new BalloonActive(), listConstructor = (int x) => new List<BalloonActive>(x), type = typeof(BalloonActive)};
			typeTable[713] = new ClassInfo() {constructor = () => new BalloonFalseALL(), listConstructor = (int x) => new List<BalloonFalseALL>(x), type = typeof(BalloonFalseALL)};
			typeTable[714] = new ClassInfo() {constructor = () => new BalloonActiveALL(), listConstructor = (int x) => new List<BalloonActiveALL>(x), type = typeof(BalloonActiveALL)};
			typeTable[715] = new ClassInfo() {constructor = () => new AddBuildTimeInstructions(), listConstructor = (int x) => new List<AddBuildTimeInstructions>(x), type = typeof(AddBuildTimeInstructions)};
			typeTable[716] = new ClassInfo() {constructor = () => new AddActiveSkillTimeInstructions(), listConstructor = (int x) => new List<AddActiveSkillTimeInstructions>(x), type = typeof(AddActiveSkillTimeInstructions)};
			typeTable[717] = new ClassInfo() {constructor = () => new BuildingEffectInstruction(), listConstructor = (int x) => new List<BuildingEffectInstruction>(x), type = typeof(BuildingEffectInstruction)};
			typeTable[718] = new ClassInfo() {constructor = () => new BuildingSpriteInstruction(), listConstructor = (int x) => new List<BuildingSpriteInstruction>(x), type = typeof(BuildingSpriteInstruction)};
			// This block ends at 719; the next id, 720, is written by RegisterTypeTable36, not
			// here.
			typeTable[719] = new ClassInfo() {constructor = () => new CameraMoveInstruction(), listConstructor = (int x) => new List<CameraMoveInstruction>(x), type = typeof(CameraMoveInstruction)};
		}
		/// <summary>
		/// Continues the numbering at 720, directly after the last slot of RegisterTypeTable35. It
		/// reads nothing that method wrote, so neither method depends on the other's result.
		/// </summary>
		static void	RegisterTypeTable36() {
			// The constructor lambda runs new on each call rather than returning a cached object,
			// so a caller can modify the instance it gets without affecting later instances
			// created for id 720.
			typeTable[720] = new ClassInfo() {constructor = () => new CameraMoveBuildingInstruction(), listConstructor = (int x) => new List<CameraMoveBuildingInstruction>(x), type = typeof(CameraMoveBuildingInstruction)};
			typeTable[721] = new ClassInfo() {constructor = () => new CameraMoveSkillBuildingInstruction(), listConstructor = (int x) => new List<CameraMoveSkillBuildingInstruction>(x), type = typeof(CameraMoveSkillBuildingInstruction)};
			typeTable[722] = new ClassInfo() {constructor = () => new GridInputSelectFieldInstruction(), listConstructor = (int x) => new List<GridInputSelectFieldInstruction>(x), type = typeof(GridInputSelectFieldInstruction)};
			typeTable[723] = new ClassInfo() {constructor = () => new CameraShakeInstruction(), listConstructor = (int x) => new List<CameraShakeInstruction>(x), type = typeof(CameraShakeInstruction)};
			typeTable[724] = new ClassInfo() {constructor = () => new ViewModeOnInstruction(), listConstructor = (int x) => new List<ViewModeOnInstruction>(x), type = typeof(ViewModeOnInstruction)};
			typeTable[725] = new ClassInfo() {constructor = () => new ViewModeOffInstruction(), listConstructor = (int x) => new List<ViewModeOffInstruction>(x), type = typeof(ViewModeOffInstruction)};
			typeTable[726] = new ClassInfo() {constructor = () => new CreateCharacterInstruction(), listConstructor = (int x) => new List<CreateCharacterInstruction>(x), type = typeof(CreateCharacterInstruction)};
			typeTable[727] = new ClassInfo() {constructor = () => new SetCharacterMotionInstruction(), listConstructor = (int x) => new List<SetCharacterMotionInstruction>(x), type = typeof(SetCharacterMotionInstruction)};
			typeTable[728] = new ClassInfo() {constructor = () => new DestroyCharacterInstruction(), listConstructor = (int x) => new List<DestroyCharacterInstruction>(x), type = typeof(DestroyCharacterInstruction)};
			// As in every slot of this file, the three members of this entry name the same class,
			// so the type field reports exactly what both factories produce.
			typeTable[729] = new ClassInfo() {constructor = () => new FadeOutPennyInstruction(), listConstructor = (int x) => new List<FadeOutPennyInstruction>(x), type = typeof(FadeOutPennyInstruction)};
			typeTable[730] = new ClassInfo() {constructor = () => new FadeOutDestroyInstruction(), listConstructor = (int x) => new List<FadeOutDestroyInstruction>(x), type = typeof(FadeOutDestroyInstruction)};
			typeTable[731] = new ClassInfo() {constructor = () => new FadeInPennyInstruction(), listConstructor = (int x) => new List<FadeInPennyInstruction>(x), type = typeof(FadeInPennyInstruction)};
			typeTable[732] = new ClassInfo() {constructor = () => new FadeInTalkmanInstruction(), listConstructor = (int x) => new List<FadeInTalkmanInstruction>(x), type = typeof(FadeInTalkmanInstruction)};
			typeTable[733] = new ClassInfo() {constructor = () => new ShowCoinEffectInstruction(), listConstructor = (int x) => new List<ShowCoinEffectInstruction>(x), type = typeof(ShowCoinEffectInstruction)};
			typeTable[734] = new ClassInfo() {constructor = () => new ShowBattlePointEffectInstruction(), listConstructor = (int x) => new List<ShowBattlePointEffectInstruction>(x), type = typeof(ShowBattlePointEffectInstruction)};
			typeTable[735] = new ClassInfo() {constructor = () => new ShowGoldPointEffectInstruction(), listConstructor = (int x) => new List<ShowGoldPointEffectInstruction>(x), type = typeof(ShowGoldPointEffectInstruction)};
			typeTable[736] = new ClassInfo() {constructor = () => new CheckBuildingInstruction(), listConstructor = (int x) => new List<CheckBuildingInstruction>(x), type = typeof(CheckBuildingInstruction)};
			typeTable[737] = new ClassInfo() {constructor = () => new ConnectNearestRoadInstruction(), listConstructor = (int x) => new List<ConnectNearestRoadInstruction>(x), type = typeof(ConnectNearestRoadInstruction)};
			typeTable[738] = new ClassInfo() {constructor = () => new InvokeEventPanelInstruction(), listConstructor = (int x) => new List<InvokeEventPanelInstruction>(x), type = typeof(InvokeEventPanelInstruction)};
			// 739 is the highest id set in this file; neither method writes any id above it.
			typeTable[739] = new ClassInfo() {constructor = () => new FadeInInstruction(), listConstructor = (int x) => new List<FadeInInstruction>(x), type = typeof(FadeInInstruction)};
		}
	}
}
