/*
 * Fills slots 460 to 499 of the shared typeTable with per-type descriptors, each pairing a numeric
 * type id with a factory for one instance, a factory for a typed List, and the runtime Type. Most
 * entries are plain ClassInfo records. Slot 476 is a SubClassInfo that picks a concrete type from
 * a "type" field, given either a string or an int, and resolves both to ids 480 to 494.
 * RegisterTypeTable24 fills those target ids, so both methods must have run before a slot-476
 * resolution can land on a filled slot. Slots 476 to 479 have constructors that return null, so
 * they produce no instance on their own.
 */
using System.Collections.Generic;

namespace President
{
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Writes slots 460 to 479 into typeTable by index. Calling it again replaces each slot's
		/// descriptor with a new one rather than adding entries.
		/// </summary>
		private static void RegisterTypeTable23 ()
		{
			// Each ClassInfo holds three things for one type id. The constructor makes a new
			// instance, listConstructor passes its argument x to the List<T> constructor to
			// produce a list of that exact element type, and type records the Type itself. The
			// slot index is the id, so 460 stands for Buyouts wherever this table is used.
			typeTable[460] = new ClassInfo {
				constructor = () => new President.Models.Buyouts (),
				listConstructor = (x) => new List<President.Models.Buyouts> (x),
				type = typeof (President.Models.Buyouts)
			};
			typeTable[461] = new ClassInfo {
				constructor = () => new President.Models.Events (),
				listConstructor = (x) => new List<President.Models.Events> (x),
				type = typeof (President.Models.Events)
			};
			typeTable[462] = new ClassInfo {
				constructor = () => new President.Models.Fields (),
				listConstructor = (x) => new List<President.Models.Fields> (x),
				type = typeof (President.Models.Fields)
			};
			typeTable[463] = new ClassInfo {
				constructor = () => new President.Models.Happenings (),
				listConstructor = (x) => new List<President.Models.Happenings> (x),
				type = typeof (President.Models.Happenings)
			};
			typeTable[464] = new ClassInfo {
				constructor = () => new President.Models.MiniMissions (),
				listConstructor = (x) => new List<President.Models.MiniMissions> (x),
				type = typeof (President.Models.MiniMissions)
			};
			typeTable[465] = new ClassInfo {
				constructor = () => new President.Models.Minings (),
				listConstructor = (x) => new List<President.Models.Minings> (x),
				type = typeof (President.Models.Minings)
			};
			typeTable[466] = new ClassInfo {
				constructor = () => new President.Models.Missions (),
				listConstructor = (x) => new List<President.Models.Missions> (x),
				type = typeof (President.Models.Missions)
			};
			typeTable[467] = new ClassInfo {
				constructor = () => new President.Models.Monsters (),
				listConstructor = (x) => new List<President.Models.Monsters> (x),
				type = typeof (President.Models.Monsters)
			};
			typeTable[468] = new ClassInfo {
				constructor = () => new President.Models.MultiAreas (),
				listConstructor = (x) => new List<President.Models.MultiAreas> (x),
				type = typeof (President.Models.MultiAreas)
			};
			typeTable[469] = new ClassInfo {
				constructor = () => new President.Models.Presents (),
				listConstructor = (x) => new List<President.Models.Presents> (x),
				type = typeof (President.Models.Presents)
			};
			typeTable[470] = new ClassInfo {
				constructor = () => new President.Models.Shippings (),
				listConstructor = (x) => new List<President.Models.Shippings> (x),
				type = typeof (President.Models.Shippings)
			};
			typeTable[471] = new ClassInfo {
				constructor = () => new President.Models.StorageBuildings (),
				listConstructor = (x) => new List<President.Models.StorageBuildings> (x),
				type = typeof (President.Models.StorageBuildings)
			};
			typeTable[472] = new ClassInfo {
				constructor = () => new President.Models.Teams (),
				listConstructor = (x) => new List<President.Models.Teams> (x),
				type = typeof (President.Models.Teams)
			};
			typeTable[473] = new ClassInfo {
				constructor = () => new President.Models.Managers.LockedBuildingModel (),
				listConstructor = (x) => new List<President.Models.Managers.LockedBuildingModel> (x),
				type = typeof (President.Models.Managers.LockedBuildingModel)
			};
			typeTable[474] = new ClassInfo {
				constructor = () => new President.Models.Users (),
				listConstructor = (x) => new List<President.Models.Users> (x),
				type = typeof (President.Models.Users)
			};
			typeTable[475] = new ClassInfo {
				constructor = () => new President.Models.MobMessageModel (),
				listConstructor = (x) => new List<President.Models.MobMessageModel> (x),
				type = typeof (President.Models.MobMessageModel)
			};
			// Slot 476 resolves a concrete selector type from the field named "type", and
			// fieldNameKey wraps that same name as a DicKey. stringToTypeId maps string keys and
			// intToTypeId maps int keys; each map sends 15 distinct keys to ids 480 to 494, one
			// key per id. The int codes do not follow id order: 14 gives 482
			// (FixUnavailableResource), 12 gives 486, and 15 gives 491, the same id as
			// "SELECT_IF_NO_COMMERCIAL". defaultTypeId is 480, which int 1 and the first string
			// also give. Moving any type between slots 480 and 494 means editing both maps to
			// match.
			typeTable[476] = new SubClassInfo {
				type = typeof(President.Models.Npc.Selector),
				constructor = () => null,
				listConstructor = (x) => new List<President.Models.Npc.Selector> (x),
				fieldName = "type",
				fieldNameKey = new DicKey("type"),
				defaultTypeId = 480,
				stringToTypeId = new Dictionary<string, int> () {
					{ "PLACING_CLOSE_TO_HOUSE_IF_PEOPLE_SUPPLIER", 480 },
					{ "PLACING_CONNECT_TO_ROAD", 481 },
					{ "BUILDING_MODEL_FIX_UNAVAILABLE_RESOURCE", 482 },
					{ "BUILDING_MODEL_FIX_UNSUPPLIED_BUILDING", 483 },
					{ "BUILDING_MODEL_FIX_UNSUPPORTED_HOUSE", 484 },
					{ "PLACING_RECEIVE_MAXIMUM_PEOPLE", 485 },
					{ "BUILDING_MODEL_REJECT_IF_ROAD", 486 },
					{ "BUILDING_MODEL_REJECT_IF_UNMOVEABLE", 487 },
					{ "PLACING_REJECT_IF_NOT_PLACABLE", 488 },
					{ "PLACING_REJECT_IF_REQUIRE_ROAD", 489 },
					{ "BUILDING_MODEL_REJECT_IF_RESOURCE_IS_FULL", 490 },
					{ "SELECT_IF_NO_COMMERCIAL", 491 },
					{ "BUILDING_MODEL_SELECT_IF_RESOURCE_IS_NOT_ENOUGH", 492 },
					{ "PLACING_SELECT_OPENED_POSITION", 493 },
					{ "BUILDING_MODEL_SELECT_ROAD_BLOCKING_BUILDING", 494 }
				},
				intToTypeId = new Dictionary<int, int> () {
					{ 1, 480 },
					{ 2, 481 },
					{ 14, 482 },
					{ 3, 483 },
					{ 4, 484 },
					{ 5, 485 },
					{ 12, 486 },
					{ 13, 487 },
					{ 6, 488 },
					{ 7, 489 },
					{ 8, 490 },
					{ 15, 491 },
					{ 9, 492 },
					{ 10, 493 },
					{ 11, 494 }
				}
			};
			// Slots 477 to 479 register selector types with constructors that return null. These
			// entries therefore supply list building and the Type but no instance. Unlike 476,
			// they carry no field-based mapping to a concrete id.
			typeTable[477] = new ClassInfo {
				constructor = () => null,
				listConstructor = (x) => new List<President.Models.Npc.BuildingModelSelector> (x),
				type = typeof (President.Models.Npc.BuildingModelSelector)
			};
			typeTable[478] = new ClassInfo {
				constructor = () => null,
				listConstructor = (x) => new List<President.Models.Npc.BuildingPlacingSelector> (x),
				type = typeof (President.Models.Npc.BuildingPlacingSelector)
			};
			typeTable[479] = new ClassInfo {
				constructor = () => null,
				listConstructor = (x) => new List<President.Models.Npc.BuildingSelector> (x),
				type = typeof (President.Models.Npc.BuildingSelector)
			};
		}

		/// <summary>
		/// Writes slots 480 to 499. Slots 480 to 494 are the targets named by slot 476's maps,
		/// while 495 to 499 are strategy types that no map in this method pair points to.
		/// </summary>
		private static void RegisterTypeTable24 ()
		{
			// Slot 476 reaches id 480 three ways: the string
			// "PLACING_CLOSE_TO_HOUSE_IF_PEOPLE_SUPPLIER", the int 1, and defaultTypeId.
			typeTable[480] = new ClassInfo {
				constructor = () => new President.Models.Npc.CloseToHouseIfPeopleSupplyer (),
				listConstructor = (x) => new List<President.Models.Npc.CloseToHouseIfPeopleSupplyer> (x),
				type = typeof (President.Models.Npc.CloseToHouseIfPeopleSupplyer)
			};
			typeTable[481] = new ClassInfo {
				constructor = () => new President.Models.Npc.ConnectedToRoad (),
				listConstructor = (x) => new List<President.Models.Npc.ConnectedToRoad> (x),
				type = typeof (President.Models.Npc.ConnectedToRoad)
			};
			typeTable[482] = new ClassInfo {
				constructor = () => new President.Models.Npc.FixUnavailableResource (),
				listConstructor = (x) => new List<President.Models.Npc.FixUnavailableResource> (x),
				type = typeof (President.Models.Npc.FixUnavailableResource)
			};
			typeTable[483] = new ClassInfo {
				constructor = () => new President.Models.Npc.FixUnsuppliedBuilding (),
				listConstructor = (x) => new List<President.Models.Npc.FixUnsuppliedBuilding> (x),
				type = typeof (President.Models.Npc.FixUnsuppliedBuilding)
			};
			// Slot 484 is the id that stringToTypeId gives for
			// "BUILDING_MODEL_FIX_UNSUPPORTED_HOUSE" and that intToTypeId gives for 4. The key
			// text and the class name differ, so trace a mapping by its id rather than by matching
			// names.
			typeTable[484] = new ClassInfo {
				constructor = () => new President.Models.Npc.FixUnsuppliedHouse (),
				listConstructor = (x) => new List<President.Models.Npc.FixUnsuppliedHouse> (x),
				type = typeof (President.Models.Npc.FixUnsuppliedHouse)
			};
			typeTable[485] = new ClassInfo {
				constructor = () => new President.Models.Npc.ReceiveMaximumPeople (),
				listConstructor = (x) => new List<President.Models.Npc.ReceiveMaximumPeople> (x),
				type = typeof (President.Models.Npc.ReceiveMaximumPeople)
			};
			// Ints 12 and 13 lead to ids 486 and 487, while ints 6 to 8 lead to 488 to 490. From
			// 486 onward, int order and slot order no longer line up.
			typeTable[486] = new ClassInfo {
				constructor = () => new President.Models.Npc.RejectIfRoadBuildingModelSelector (),
				listConstructor = (x) => new List<President.Models.Npc.RejectIfRoadBuildingModelSelector> (x),
				type = typeof (President.Models.Npc.RejectIfRoadBuildingModelSelector)
			};
			typeTable[487] = new ClassInfo {
				constructor = () => new President.Models.Npc.RejectIfUnmoveableBuildingModelSelector (),
				listConstructor = (x) => new List<President.Models.Npc.RejectIfUnmoveableBuildingModelSelector> (x),
				type = typeof (President.Models.Npc.RejectIfUnmoveableBuildingModelSelector)
			};
			typeTable[488] = new ClassInfo {
				constructor = () => new President.Models.Npc.RejectIfNotPlacable (),
				listConstructor = (x) => new List<President.Models.Npc.RejectIfNotPlacable> (x),
				type = typeof (President.Models.Npc.RejectIfNotPlacable)
			};
			typeTable[489] = new ClassInfo {
				constructor = () => new President.Models.Npc.RejectIfRequireRoad (),
				listConstructor = (x) => new List<President.Models.Npc.RejectIfRequireRoad> (x),
				type = typeof (President.Models.Npc.RejectIfRequireRoad)
			};
			typeTable[490] = new ClassInfo {
				constructor = () => new President.Models.Npc.RejectIfResourceIsFull (),
				listConstructor = (x) => new List<President.Models.Npc.RejectIfResourceIsFull> (x),
				type = typeof (President.Models.Npc.RejectIfResourceIsFull)
			};
			typeTable[491] = new ClassInfo {
				constructor = () => new President.Models.Npc.SelectIfNoCommercial (),
				listConstructor = (x) => new List<President.Models.Npc.SelectIfNoCommercial> (x),
				type = typeof (President.Models.Npc.SelectIfNoCommercial)
			};
			typeTable[492] = new ClassInfo {
				constructor = () => new President.Models.Npc.SelectIfResourceIsNotEnough (),
				listConstructor = (x) => new List<President.Models.Npc.SelectIfResourceIsNotEnough> (x),
				type = typeof (President.Models.Npc.SelectIfResourceIsNotEnough)
			};
			typeTable[493] = new ClassInfo {
				constructor = () => new President.Models.Npc.SelectOpenedPosition (),
				listConstructor = (x) => new List<President.Models.Npc.SelectOpenedPosition> (x),
				type = typeof (President.Models.Npc.SelectOpenedPosition)
			};
			typeTable[494] = new ClassInfo {
				constructor = () => new President.Models.Npc.SelectRoadBlockingBuilding (),
				listConstructor = (x) => new List<President.Models.Npc.SelectRoadBlockingBuilding> (x),
				type = typeof (President.Models.Npc.SelectRoadBlockingBuilding)
			};
			// Slots 495 to 499 hold strategy types with working constructors and are registered
			// like the plain entries in RegisterTypeTable23. They lie outside the 480 to 494 range
			// that slot 476 maps to.
			typeTable[495] = new ClassInfo {
				constructor = () => new President.Models.Npc.BuyoutStrategy (),
				listConstructor = (x) => new List<President.Models.Npc.BuyoutStrategy> (x),
				type = typeof (President.Models.Npc.BuyoutStrategy)
			};
			typeTable[496] = new ClassInfo {
				constructor = () => new President.Models.Npc.CollectStrategy (),
				listConstructor = (x) => new List<President.Models.Npc.CollectStrategy> (x),
				type = typeof (President.Models.Npc.CollectStrategy)
			};
			typeTable[497] = new ClassInfo {
				constructor = () => new President.Models.Npc.CompleteStrategy (),
				listConstructor = (x) => new List<President.Models.Npc.CompleteStrategy> (x),
				type = typeof (President.Models.Npc.CompleteStrategy)
			};
			typeTable[498] = new ClassInfo {
				constructor = () => new President.Models.Npc.ConnectRoadStrategy (),
				listConstructor = (x) => new List<President.Models.Npc.ConnectRoadStrategy> (x),
				type = typeof (President.Models.Npc.ConnectRoadStrategy)
			};
			// Slot 499 closes the 460 to 499 range that these two methods fill.
			typeTable[499] = new ClassInfo {
				constructor = () => new President.Models.Npc.ExpandAreaStrategy (),
				listConstructor = (x) => new List<President.Models.Npc.ExpandAreaStrategy> (x),
				type = typeof (President.Models.Npc.ExpandAreaStrategy)
			};
		}
	}
}
