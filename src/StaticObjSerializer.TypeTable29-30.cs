/*
 * Fills slots 580 to 619 of the shared typeTable with ClassInfo entries for passive skill types.
 * Each entry pairs a slot number with a factory for a single instance, a factory for a typed List,
 * and the Type itself. RegisterTypeTable29 writes the twenty slots 580 to 599 and
 * RegisterTypeTable30 the twenty slots 600 to 619, so block n starts at n times 20 (29 × 20 = 580,
 * 30 × 20 = 600). Both methods only write into typeTable, so it has to exist before either runs,
 * and they share no other state. For eight types the single-instance factory returns null instead
 * of an object, while their list factory still works.
 */
using System.Collections.Generic;
using President.Models.Skills;
using President.Models.Skills.Passive;


namespace President
{
	// 静的Object専用のシリアライザ
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Writes slots 580 through 599, one per type, in ascending order with no gaps. The slot
		/// number is the key a lookup in typeTable uses to find this type, so moving an entry to
		/// another number changes which type that number resolves to. Five slots here (582, 583,
		/// 588, 592, 597) have a constructor that returns null.
		/// </summary>
		private static void RegisterTypeTable29()
		{
			// Each entry keeps its three members in step: constructor builds the type that type
			// names, and listConstructor builds a List of that same element type by passing x
			// straight to the List constructor.
			typeTable [580] = new ClassInfo {
				constructor = () => { return new AttackMineDefenseBuildingPassiveSkill(); },
				listConstructor = (x) => { return new List<AttackMineDefenseBuildingPassiveSkill>(x); },
				type = typeof(AttackMineDefenseBuildingPassiveSkill)
			};
			typeTable [581] = new ClassInfo {
				constructor = () => { return new AttackReportDefenseBuildingPassiveSkill(); },
				listConstructor = (x) => { return new List<AttackReportDefenseBuildingPassiveSkill>(x); },
				type = typeof(AttackReportDefenseBuildingPassiveSkill)
			};
			// The constructor here returns null instead of a BuyoutSuccessRatePassiveSkill.
			// Anything that calls constructor for slot 582 receives null and must not dereference
			// it, while listConstructor and type are still filled in as usual.
			typeTable [582] = new ClassInfo {
				constructor = () => { return null; },
				listConstructor = (x) => { return new List<BuyoutSuccessRatePassiveSkill>(x); },
				type = typeof(BuyoutSuccessRatePassiveSkill)
			};
			// Slot 583 follows the same null pattern for BuyoutPriceRatePassiveSkill, and slots
			// 584 to 587 after it each construct a real instance.
			typeTable [583] = new ClassInfo {
				constructor = () => { return null; },
				listConstructor = (x) => { return new List<BuyoutPriceRatePassiveSkill>(x); },
				type = typeof(BuyoutPriceRatePassiveSkill)
			};
			typeTable [584] = new ClassInfo {
				constructor = () => { return new BuyoutSuccessRateDownPassiveSkill(); },
				listConstructor = (x) => { return new List<BuyoutSuccessRateDownPassiveSkill>(x); },
				type = typeof(BuyoutSuccessRateDownPassiveSkill)
			};
			typeTable [585] = new ClassInfo {
				constructor = () => { return new BuyoutSuccessRateUpPassiveSkill(); },
				listConstructor = (x) => { return new List<BuyoutSuccessRateUpPassiveSkill>(x); },
				type = typeof(BuyoutSuccessRateUpPassiveSkill)
			};
			typeTable [586] = new ClassInfo {
				constructor = () => { return new AvailableBuyoutPriceRateUpPassiveSkill(); },
				listConstructor = (x) => { return new List<AvailableBuyoutPriceRateUpPassiveSkill>(x); },
				type = typeof(AvailableBuyoutPriceRateUpPassiveSkill)
			};
			typeTable [587] = new ClassInfo {
				constructor = () => { return new BuyoutPriceRateDownPassiveSkill(); },
				listConstructor = (x) => { return new List<BuyoutPriceRateDownPassiveSkill>(x); },
				type = typeof(BuyoutPriceRateDownPassiveSkill)
			};
			// CasinoPassiveSkill gets no instance from constructor, as in slot 582, while slots
			// 589 to 591 each construct their own type.
			typeTable [588] = new ClassInfo {
				constructor = () => { return null; },
				listConstructor = (x) => { return new List<CasinoPassiveSkill>(x); },
				type = typeof(CasinoPassiveSkill)
			};
			typeTable [589] = new ClassInfo {
				constructor = () => { return new CasinoExchangePassiveSkill(); },
				listConstructor = (x) => { return new List<CasinoExchangePassiveSkill>(x); },
				type = typeof(CasinoExchangePassiveSkill)
			};
			typeTable [590] = new ClassInfo {
				constructor = () => { return new CasinoBetPvpPassiveSkill(); },
				listConstructor = (x) => { return new List<CasinoBetPvpPassiveSkill>(x); },
				type = typeof(CasinoBetPvpPassiveSkill)
			};
			typeTable [591] = new ClassInfo {
				constructor = () => { return new CasinoSlotPassiveSkill(); },
				listConstructor = (x) => { return new List<CasinoSlotPassiveSkill>(x); },
				type = typeof(CasinoSlotPassiveSkill)
			};
			// Slot 592, and later slot 597, also return null from constructor. The slots that
			// follow each of them (593 to 596 and 598 onward) construct normally.
			typeTable [592] = new ClassInfo {
				constructor = () => { return null; },
				listConstructor = (x) => { return new List<CollectCoinCapacityPassiveSkill>(x); },
				type = typeof(CollectCoinCapacityPassiveSkill)
			};
			typeTable [593] = new ClassInfo {
				constructor = () => { return new CollectCoinCapacityPersentUpPassiveSkill(); },
				listConstructor = (x) => { return new List<CollectCoinCapacityPersentUpPassiveSkill>(x); },
				type = typeof(CollectCoinCapacityPersentUpPassiveSkill)
			};
			typeTable [594] = new ClassInfo {
				constructor = () => { return new CollectCoinCapacityPersentDownPassiveSkill(); },
				listConstructor = (x) => { return new List<CollectCoinCapacityPersentDownPassiveSkill>(x); },
				type = typeof(CollectCoinCapacityPersentDownPassiveSkill)
			};
			typeTable [595] = new ClassInfo {
				constructor = () => { return new CollectCoinCapacityUpPassiveSkill(); },
				listConstructor = (x) => { return new List<CollectCoinCapacityUpPassiveSkill>(x); },
				type = typeof(CollectCoinCapacityUpPassiveSkill)
			};
			typeTable [596] = new ClassInfo {
				constructor = () => { return new CollectCoinCapacityDownPassiveSkill(); },
				listConstructor = (x) => { return new List<CollectCoinCapacityDownPassiveSkill>(x); },
				type = typeof(CollectCoinCapacityDownPassiveSkill)
			};
			typeTable [597] = new ClassInfo {
				constructor = () => { return null; },
				listConstructor = (x) => { return new List<CollectCoinSpeedPassiveSkill>(x); },
				type = typeof(CollectCoinSpeedPassiveSkill)
			};
			typeTable [598] = new ClassInfo {
				constructor = () => { return new CollectCoinSpeedPersentUpPassiveSkill(); },
				listConstructor = (x) => { return new List<CollectCoinSpeedPersentUpPassiveSkill>(x); },
				type = typeof(CollectCoinSpeedPersentUpPassiveSkill)
			};
			typeTable [599] = new ClassInfo {
				constructor = () => { return new CollectCoinSpeedPersentDownPassiveSkill(); },
				listConstructor = (x) => { return new List<CollectCoinSpeedPersentDownPassiveSkill>(x); },
				type = typeof(CollectCoinSpeedPersentDownPassiveSkill)
			};
		}
		/// <summary>
		/// Continues the sequence with slots 600 through 619. It depends on RegisterTypeTable29
		/// only in that both write the same typeTable, and because their slot ranges do not
		/// overlap, calling them in either order leaves the same contents. Three slots here (602,
		/// 609, 614) return null from constructor.
		/// </summary>
		private static void RegisterTypeTable30()
		{
			// Slots 600 and 601 finish the CollectCoinSpeed run that begins at 597 in
			// RegisterTypeTable29, so that run of five slots spans both methods.
			typeTable [600] = new ClassInfo {
				constructor = () => { return new CollectCoinSpeedUpPassiveSkill(); },
				listConstructor = (x) => { return new List<CollectCoinSpeedUpPassiveSkill>(x); },
				type = typeof(CollectCoinSpeedUpPassiveSkill)
			};
			typeTable [601] = new ClassInfo {
				constructor = () => { return new CollectCoinSpeedDownPassiveSkill(); },
				listConstructor = (x) => { return new List<CollectCoinSpeedDownPassiveSkill>(x); },
				type = typeof(CollectCoinSpeedDownPassiveSkill)
			};
			// Slot 602 returns null from constructor, and slots 603 to 606 each construct their
			// own type.
			typeTable [602] = new ClassInfo {
				constructor = () => { return null; },
				listConstructor = (x) => { return new List<CollectItemPassiveSkill>(x); },
				type = typeof(CollectItemPassiveSkill)
			};
			typeTable [603] = new ClassInfo {
				constructor = () => { return new CollectItemPersentUpPassiveSkill(); },
				listConstructor = (x) => { return new List<CollectItemPersentUpPassiveSkill>(x); },
				type = typeof(CollectItemPersentUpPassiveSkill)
			};
			typeTable [604] = new ClassInfo {
				constructor = () => { return new CollectItemPersentDownPassiveSkill(); },
				listConstructor = (x) => { return new List<CollectItemPersentDownPassiveSkill>(x); },
				type = typeof(CollectItemPersentDownPassiveSkill)
			};
			typeTable [605] = new ClassInfo {
				constructor = () => { return new CollectItemCountUpPassiveSkill(); },
				listConstructor = (x) => { return new List<CollectItemCountUpPassiveSkill>(x); },
				type = typeof(CollectItemCountUpPassiveSkill)
			};
			typeTable [606] = new ClassInfo {
				constructor = () => { return new CollectItemCountDownPassiveSkill(); },
				listConstructor = (x) => { return new List<CollectItemCountDownPassiveSkill>(x); },
				type = typeof(CollectItemCountDownPassiveSkill)
			};
			// Slots 607 and 608 construct DummyPassiveSkill and NonePassiveSkill like any other
			// entry, each with its own slot number and list factory.
			typeTable [607] = new ClassInfo {
				constructor = () => { return new DummyPassiveSkill(); },
				listConstructor = (x) => { return new List<DummyPassiveSkill>(x); },
				type = typeof(DummyPassiveSkill)
			};
			typeTable [608] = new ClassInfo {
				constructor = () => { return new NonePassiveSkill(); },
				listConstructor = (x) => { return new List<NonePassiveSkill>(x); },
				type = typeof(NonePassiveSkill)
			};
			// Slots 609 and 614 both return null from constructor, and each is followed by four
			// entries (610 to 613 and 615 to 618) that do construct.
			typeTable [609] = new ClassInfo {
				constructor = () => { return null; },
				listConstructor = (x) => { return new List<EnergyElectricPassiveSkill>(x); },
				type = typeof(EnergyElectricPassiveSkill)
			};
			typeTable [610] = new ClassInfo {
				constructor = () => { return new EnergyElectricPersentUpPassiveSkill(); },
				listConstructor = (x) => { return new List<EnergyElectricPersentUpPassiveSkill>(x); },
				type = typeof(EnergyElectricPersentUpPassiveSkill)
			};
			typeTable [611] = new ClassInfo {
				constructor = () => { return new EnergyElectricPersentDownPassiveSkill(); },
				listConstructor = (x) => { return new List<EnergyElectricPersentDownPassiveSkill>(x); },
				type = typeof(EnergyElectricPersentDownPassiveSkill)
			};
			typeTable [612] = new ClassInfo {
				constructor = () => { return new EnergyElectricCountUpPassiveSkill(); },
				listConstructor = (x) => { return new List<EnergyElectricCountUpPassiveSkill>(x); },
				type = typeof(EnergyElectricCountUpPassiveSkill)
			};
			typeTable [613] = new ClassInfo {
				constructor = () => { return new EnergyElectricCountDownPassiveSkill(); },
				listConstructor = (x) => { return new List<EnergyElectricCountDownPassiveSkill>(x); },
				type = typeof(EnergyElectricCountDownPassiveSkill)
			};
			typeTable [614] = new ClassInfo {
				constructor = () => { return null; },
				listConstructor = (x) => { return new List<EnergyWaterPassiveSkill>(x); },
				type = typeof(EnergyWaterPassiveSkill)
			};
			typeTable [615] = new ClassInfo {
				constructor = () => { return new EnergyWaterPersentUpPassiveSkill(); },
				listConstructor = (x) => { return new List<EnergyWaterPersentUpPassiveSkill>(x); },
				type = typeof(EnergyWaterPersentUpPassiveSkill)
			};
			typeTable [616] = new ClassInfo {
				constructor = () => { return new EnergyWaterPersentDownPassiveSkill(); },
				listConstructor = (x) => { return new List<EnergyWaterPersentDownPassiveSkill>(x); },
				type = typeof(EnergyWaterPersentDownPassiveSkill)
			};
			typeTable [617] = new ClassInfo {
				constructor = () => { return new EnergyWaterCountUpPassiveSkill(); },
				listConstructor = (x) => { return new List<EnergyWaterCountUpPassiveSkill>(x); },
				type = typeof(EnergyWaterCountUpPassiveSkill)
			};
			typeTable [618] = new ClassInfo {
				constructor = () => { return new EnergyWaterCountDownPassiveSkill(); },
				listConstructor = (x) => { return new List<EnergyWaterCountDownPassiveSkill>(x); },
				type = typeof(EnergyWaterCountDownPassiveSkill)
			};
			// Slot 619 is the last one written, so 620 is the first slot number beyond the range
			// these two methods fill.
			typeTable [619] = new ClassInfo {
				constructor = () => { return new EvolveBuildingPassiveSkill(); },
				listConstructor = (x) => { return new List<EvolveBuildingPassiveSkill>(x); },
				type = typeof(EvolveBuildingPassiveSkill)
			};
		}

    }
}
