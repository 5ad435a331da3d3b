/*
 * Fills table slots 380 through 419 of the shared static typeTable, each slot holding a record
 * that can create one model type, create a list of it from an argument x, and report its Type.
 * Most slots are plain ClassInfo records, while slots 384 and 395 are SubClassInfo records whose
 * "type" field value, as a string or an int, maps to the id of a more specific slot.
 * RegisterTypeTable19 writes 380 to 399 and RegisterTypeTable20 writes 400 to 419, so both must
 * have run before every id these maps name is present.
 */
using UnityEngine;
using System.Collections.Generic;

using President.Models;

namespace President
{
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Writes slots 380 to 399 by plain assignment, so a later write to the same id replaces
		/// the earlier record rather than failing.
		/// </summary>
		static void RegisterTypeTable19()
		{
			// Each slot number is the id other records and the maps below refer to, so renumbering
			// a slot means updating every map that holds the old number.
			typeTable[380] = new ClassInfo(){
				constructor = ()=>new Models.Defs.ConstantsDef(),
				listConstructor = (x)=>new List<Models.Defs.ConstantsDef>(x),
				type = typeof(Models.Defs.ConstantsDef)
			};
			typeTable[381] = new ClassInfo(){
				constructor = ()=>new Models.Defs.FieldDef(),
				listConstructor = (x)=>new List<Models.Defs.FieldDef>(x),
				type = typeof(Models.Defs.FieldDef)
			};
			typeTable[382] = new ClassInfo(){
				constructor = ()=>new Models.Defs.FieldTypeDef(),
				listConstructor = (x)=>new List<Models.Defs.FieldTypeDef>(x),
				type = typeof(Models.Defs.FieldTypeDef)
			};
			typeTable[383] = new ClassInfo(){
				constructor = ()=>new Models.Defs.FishingDef(),
				listConstructor = (x)=>new List<Models.Defs.FishingDef>(x),
				type = typeof(Models.Defs.FishingDef)
			};
			// Here the constructor gives null, so a usable object has to come from one of slots
			// 386 to 392, picked through the maps below. Both maps send the same name to the same
			// slot, for example "FIRE" and 1 both give 387. The int map has no key 4, so only 0,
			// 1, 2, 3, 5, 6 and 7 are listed. defaultTypeId holds 386, the same slot that "NONE"
			// and 0 map to.
			typeTable[384] = new SubClassInfo(){
				type = typeof(Models.Defs.HappeningDef),
				constructor = ()=>null,
				listConstructor = (x)=>new List<Models.Defs.HappeningDef>(x),
				fieldName = "type",
				fieldNameKey = new DicKey("type"),
				defaultTypeId = 386,
				stringToTypeId = new Dictionary<string,int>() {
				{"NONE", 386},
				{"FIRE", 387},
				{"DISEASE", 388},
				{"CRIME", 389},
				{"MONSTER", 390},
				{"DISRUPTION", 391},
				{"GRAFFITI", 392}
			},
				intToTypeId = new Dictionary<int,int>() {
				{0, 386},
				{1, 387},
				{2, 388},
				{3, 389},
				{5, 390},
				{6, 391},
				{7, 392}
			},
			};
			// Like slot 384, this entry's constructor gives null and only its list constructor and
			// Type are usable; no map in these two methods points to it.
			typeTable[385] = new ClassInfo(){
				constructor = ()=>null,
				listConstructor = (x)=>new List<Models.Defs.RangedHappeningDef>(x),
				type = typeof(Models.Defs.RangedHappeningDef)
			};
			// Slots 386 to 392 are the targets of slot 384's maps, in the same order as its string
			// keys, and each builds its own concrete object.
			typeTable[386] = new ClassInfo(){
				constructor = ()=>new Models.Defs.NoneHappeningDef(),
				listConstructor = (x)=>new List<Models.Defs.NoneHappeningDef>(x),
				type = typeof(Models.Defs.NoneHappeningDef)
			};
			typeTable[387] = new ClassInfo(){
				constructor = ()=>new Models.Defs.FireHappeningDef(),
				listConstructor = (x)=>new List<Models.Defs.FireHappeningDef>(x),
				type = typeof(Models.Defs.FireHappeningDef)
			};
			typeTable[388] = new ClassInfo(){
				constructor = ()=>new Models.Defs.DiseaseHappeningDef(),
				listConstructor = (x)=>new List<Models.Defs.DiseaseHappeningDef>(x),
				type = typeof(Models.Defs.DiseaseHappeningDef)
			};
			typeTable[389] = new ClassInfo(){
				constructor = ()=>new Models.Defs.CrimeHappeningDef(),
				listConstructor = (x)=>new List<Models.Defs.CrimeHappeningDef>(x),
				type = typeof(Models.Defs.CrimeHappeningDef)
			};
			typeTable[390] = new ClassInfo(){
				constructor = ()=>new Models.Defs.MonsterHappeningDef(),
				listConstructor = (x)=>new List<Models.Defs.MonsterHappeningDef>(x),
				type = typeof(Models.Defs.MonsterHappeningDef)
			};
			typeTable[391] = new ClassInfo(){
				constructor = ()=>new Models.Defs.DisruptionHappeningDef(),
				listConstructor = (x)=>new List<Models.Defs.DisruptionHappeningDef>(x),
				type = typeof(Models.Defs.DisruptionHappeningDef)
			};
			typeTable[392] = new ClassInfo(){
				constructor = ()=>new Models.Defs.GraffitiHappeningDef(),
				listConstructor = (x)=>new List<Models.Defs.GraffitiHappeningDef>(x),
				type = typeof(Models.Defs.GraffitiHappeningDef)
			};
			// Slots 393 and 394 are plain records again; no map in these two methods leads to
			// them.
			typeTable[393] = new ClassInfo(){
				constructor = ()=>new Models.Defs.HappeningParamDef(),
				listConstructor = (x)=>new List<Models.Defs.HappeningParamDef>(x),
				type = typeof(Models.Defs.HappeningParamDef)
			};
			typeTable[394] = new ClassInfo(){
				constructor = ()=>new Models.Defs.HappeningTargetDef(),
				listConstructor = (x)=>new List<Models.Defs.HappeningTargetDef>(x),
				type = typeof(Models.Defs.HappeningTargetDef)
			};
			// Unlike slot 384, this base entry has a working constructor that returns a plain
			// ItemDef. Its int map is not in slot order: 0 gives 397 and 1 gives 396, while 2, 3
			// and 4 give 398, 399 and 400. defaultTypeId 397 matches both "DEFAULT" and 0. The
			// target for "EVENT" and 4, slot 400, is written in RegisterTypeTable20, not here.
			typeTable[395] = new SubClassInfo(){
				type = typeof(Models.Defs.ItemDef),
				constructor = ()=>new Models.Defs.ItemDef(),
				listConstructor = (x)=>new List<Models.Defs.ItemDef>(x),
				fieldName = "type",
				fieldNameKey = new DicKey("type"),
				defaultTypeId = 397,
				stringToTypeId = new Dictionary<string,int>() {
				{"CAPSULE", 396},
				{"DEFAULT", 397},
				{"SPECIALIST", 398},
				{"TICKET", 399},
				{"EVENT", 400}
			},
				intToTypeId = new Dictionary<int,int>() {
				{1, 396},
				{0, 397},
				{2, 398},
				{3, 399},
				{4, 400}
			},
			};
			// Slots 396 to 399 are targets of slot 395's maps; for example "TICKET" or 3 leads
			// here to 399.
			typeTable[396] = new ClassInfo(){
				constructor = ()=>new Models.Defs.CapsuleItemDef(),
				listConstructor = (x)=>new List<Models.Defs.CapsuleItemDef>(x),
				type = typeof(Models.Defs.CapsuleItemDef)
			};
			typeTable[397] = new ClassInfo(){
				constructor = ()=>new Models.Defs.DefaultItemDef(),
				listConstructor = (x)=>new List<Models.Defs.DefaultItemDef>(x),
				type = typeof(Models.Defs.DefaultItemDef)
			};
			typeTable[398] = new ClassInfo(){
				constructor = ()=>new Models.Defs.SpecialistItemDef(),
				listConstructor = (x)=>new List<Models.Defs.SpecialistItemDef>(x),
				type = typeof(Models.Defs.SpecialistItemDef)
			};
			// This is the last slot this method writes, so slot 400 and the ones after it depend
			// on RegisterTypeTable20.
			typeTable[399] = new ClassInfo(){
				constructor = ()=>new Models.Defs.TicketItemDef(),
				listConstructor = (x)=>new List<Models.Defs.TicketItemDef>(x),
				type = typeof(Models.Defs.TicketItemDef)
			};
		}

		/// <summary>
		/// Writes slots 400 to 419, continuing straight on from RegisterTypeTable19 with no gaps or
		/// reused ids.
		/// </summary>
		static void RegisterTypeTable20()
		{
			// This slot completes slot 395's maps, since "EVENT" and 4 both resolve to 400.
			typeTable[400] = new ClassInfo(){
				constructor = ()=>new Models.Defs.EventItemDef(),
				listConstructor = (x)=>new List<Models.Defs.EventItemDef>(x),
				type = typeof(Models.Defs.EventItemDef)
			};
			// From here on every slot is a plain record with its own working constructor, and none
			// is named by a map in these two methods.
			typeTable[401] = new ClassInfo(){
				constructor = ()=>new Models.Defs.LevelBuildingGroupDef(),
				listConstructor = (x)=>new List<Models.Defs.LevelBuildingGroupDef>(x),
				type = typeof(Models.Defs.LevelBuildingGroupDef)
			};
			typeTable[402] = new ClassInfo(){
				constructor = ()=>new Models.Defs.LevelDef(),
				listConstructor = (x)=>new List<Models.Defs.LevelDef>(x),
				type = typeof(Models.Defs.LevelDef)
			};
			typeTable[403] = new ClassInfo(){
				constructor = ()=>new Models.Defs.MiningDef(),
				listConstructor = (x)=>new List<Models.Defs.MiningDef>(x),
				type = typeof(Models.Defs.MiningDef)
			};
			typeTable[404] = new ClassInfo(){
				constructor = ()=>new Models.Defs.MiningLevelDef(),
				listConstructor = (x)=>new List<Models.Defs.MiningLevelDef>(x),
				type = typeof(Models.Defs.MiningLevelDef)
			};
			typeTable[405] = new ClassInfo(){
				constructor = ()=>new Models.Defs.MissionDef(),
				listConstructor = (x)=>new List<Models.Defs.MissionDef>(x),
				type = typeof(Models.Defs.MissionDef)
			};
			typeTable[406] = new ClassInfo(){
				constructor = ()=>new Models.Defs.MobDef(),
				listConstructor = (x)=>new List<Models.Defs.MobDef>(x),
				type = typeof(Models.Defs.MobDef)
			};
			typeTable[407] = new ClassInfo(){
				constructor = ()=>new Models.Defs.MonsterDef(),
				listConstructor = (x)=>new List<Models.Defs.MonsterDef>(x),
				type = typeof(Models.Defs.MonsterDef)
			};
			typeTable[408] = new ClassInfo(){
				constructor = ()=>new Models.Defs.OpenUITriggerDef(),
				listConstructor = (x)=>new List<Models.Defs.OpenUITriggerDef>(x),
				type = typeof(Models.Defs.OpenUITriggerDef)
			};
			typeTable[409] = new ClassInfo(){
				constructor = ()=>new Models.Defs.PassiveSkillDef(),
				listConstructor = (x)=>new List<Models.Defs.PassiveSkillDef>(x),
				type = typeof(Models.Defs.PassiveSkillDef)
			};
			typeTable[410] = new ClassInfo(){
				constructor = ()=>new Models.Defs.PopulationLevelDef(),
				listConstructor = (x)=>new List<Models.Defs.PopulationLevelDef>(x),
				type = typeof(Models.Defs.PopulationLevelDef)
			};
			typeTable[411] = new ClassInfo(){
				constructor = ()=>new Models.Defs.RatingDef(),
				listConstructor = (x)=>new List<Models.Defs.RatingDef>(x),
				type = typeof(Models.Defs.RatingDef)
			};
			typeTable[412] = new ClassInfo(){
				constructor = ()=>new Models.Defs.SceneDef(),
				listConstructor = (x)=>new List<Models.Defs.SceneDef>(x),
				type = typeof(Models.Defs.SceneDef)
			};
			typeTable[413] = new ClassInfo(){
				constructor = ()=>new Models.Defs.StaffDef(),
				listConstructor = (x)=>new List<Models.Defs.StaffDef>(x),
				type = typeof(Models.Defs.StaffDef)
			};
			typeTable[414] = new ClassInfo(){
				constructor = ()=>new Models.Defs.StoreBuildingDef(),
				listConstructor = (x)=>new List<Models.Defs.StoreBuildingDef>(x),
				type = typeof(Models.Defs.StoreBuildingDef)
			};
			typeTable[415] = new ClassInfo(){
				constructor = ()=>new Models.Defs.StoreCategoryDef(),
				listConstructor = (x)=>new List<Models.Defs.StoreCategoryDef>(x),
				type = typeof(Models.Defs.StoreCategoryDef)
			};
			typeTable[416] = new ClassInfo(){
				constructor = ()=>new Models.Defs.StoreCategoryGroupDef(),
				listConstructor = (x)=>new List<Models.Defs.StoreCategoryGroupDef>(x),
				type = typeof(Models.Defs.StoreCategoryGroupDef)
			};
			typeTable[417] = new ClassInfo(){
				constructor = ()=>new Models.Defs.StoreCoinDef(),
				listConstructor = (x)=>new List<Models.Defs.StoreCoinDef>(x),
				type = typeof(Models.Defs.StoreCoinDef)
			};
			typeTable[418] = new ClassInfo(){
				constructor = ()=>new Models.Defs.StoreLandDef(),
				listConstructor = (x)=>new List<Models.Defs.StoreLandDef>(x),
				type = typeof(Models.Defs.StoreLandDef)
			};
			// Slot 419 is the highest id written in these two methods.
			typeTable[419] = new ClassInfo(){
				constructor = ()=>new Models.Defs.StoreShieldDef(),
				listConstructor = (x)=>new List<Models.Defs.StoreShieldDef>(x),
				type = typeof(Models.Defs.StoreShieldDef)
			};
		}
	}
}
