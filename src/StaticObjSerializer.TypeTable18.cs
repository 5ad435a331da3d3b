/*
 * Fills the shared static StaticObjSerializer.typeTable with entries for type ids 360 through 379.
 * Each entry pairs a model type with a no-argument factory and a factory for a List of that type,
 * sized by an int capacity. Plain ClassInfo entries build the object directly. The three
 * SubClassInfo entries (360, 364 and 370) return null from their factory and instead carry a field
 * name, a default type id and two maps that turn a string or an int value of that field into
 * another type id. Every store goes through the dictionary indexer, so running this method again
 * replaces the same keys instead of throwing, and typeTable must exist before the call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace President
{
    public partial class StaticObjSerializer
    {
		/// <summary>
		/// Private, static, with no arguments and no return value. Its only effect is twenty writes
		/// into typeTable, one for each id from 360 to 379 with no gaps.
		/// </summary>
		private static void RegisterTypeTable18()
		{
			// Each tableN local is only another reference to the one static typeTable, not a copy,
			// so every assignment below lands in the shared dictionary. If typeTable were null,
			// the first indexer write would throw NullReferenceException.
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table360 = StaticObjSerializer.typeTable;
			// The key is the type id. 360 is used once in this method, and storing it where
			// another entry already holds 360 would replace that entry silently, because the
			// indexer overwrites.
			int key360 = 360;
			// A SubClassInfo is stored in a dictionary whose values are ClassInfo, so it has to
			// derive from ClassInfo. Its extra fields describe how a value of one field selects a
			// further type id.
			StaticObjSerializer.SubClassInfo subInfo360 = new StaticObjSerializer.SubClassInfo();
			// The type here is AttackerAbility itself, which is also the element type of the lists
			// that listConstructor creates for this entry.
			subInfo360.type = typeof(President.Models.Defs.AttackerAbility);
			// The factory returns null instead of an AttackerAbility, so this entry by itself
			// produces no object. Only the maps below name other ids.
			subInfo360.constructor = (() => null);
			// The int is a capacity, not a count: new List<AttackerAbility>(5) starts empty with
			// room for five, and a negative value throws ArgumentOutOfRangeException.
			subInfo360.listConstructor = ((int x) => new List<President.Models.Defs.AttackerAbility>(x));
			// fieldName and fieldNameKey are both built from the literal "type". Changing one
			// without the other would leave the two naming different fields.
			subInfo360.fieldName = "type";
			subInfo360.fieldNameKey = new DicKey("type");
			// 215 is also the id that "TAKE_HAPPENING" and int code 1 map to below, so the default
			// coincides with that case's own entry.
			subInfo360.defaultTypeId = 215;
			// Keys are case-sensitive under the default Dictionary comparer: "COLLECT_ITEM"
			// resolves to 217 while "collect_item" finds nothing. A collection initializer calls
			// Add, so a duplicate key throws ArgumentException when this method runs, and each
			// name may appear only once per map.
			subInfo360.stringToTypeId = new Dictionary<string, int>
			{

				{
					"TAKE_HAPPENING",
					215
				},

				{
					"COLLECT_COIN",
					216
				},

				{
					"COLLECT_ITEM",
					217
				},

				{
					"ATTACK_HEAD_OFFICE",
					218
				},

				{
					"ATTACK_AROUND_DEFENSE_BUILDING",
					219
				},

				{
					"DEFENCE",
					220
				}
			};
			// Int codes 1 to 6 map in order to ids 215 to 220, so int 3 and the string
			// "COLLECT_ITEM" reach the same id, 217. The two maps are kept in step only by hand,
			// and code 0 has no entry here.
			subInfo360.intToTypeId = new Dictionary<int, int>
			{

				{
					1,
					215
				},

				{
					2,
					216
				},

				{
					3,
					217
				},

				{
					4,
					218
				},

				{
					5,
					219
				},

				{
					6,
					220
				}
			};
			table360[key360] = subInfo360;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table361 = StaticObjSerializer.typeTable;
			int key361 = 361;
			// A plain ClassInfo sets only constructor, listConstructor and type. It has no
			// discriminator maps, so the entry always names a single type.
			StaticObjSerializer.ClassInfo info361 = new StaticObjSerializer.ClassInfo();
			// Each call allocates a new AttackerDef, so no two calls return a shared instance.
			info361.constructor = (() => new President.Models.Defs.AttackerDef());
			info361.listConstructor = ((int x) => new List<President.Models.Defs.AttackerDef>(x));
			info361.type = typeof(President.Models.Defs.AttackerDef);
			// The same indexer store as for 360, so an earlier entry under 361 would be replaced.
			table361[key361] = info361;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table362 = StaticObjSerializer.typeTable;
			int key362 = 362;
			StaticObjSerializer.ClassInfo info362 = new StaticObjSerializer.ClassInfo();
			info362.constructor = (() => new President.Models.Defs.AttackerLevelDef());
			info362.listConstructor = ((int x) => new List<President.Models.Defs.AttackerLevelDef>(x));
			info362.type = typeof(President.Models.Defs.AttackerLevelDef);
			table362[key362] = info362;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table363 = StaticObjSerializer.typeTable;
			int key363 = 363;
			StaticObjSerializer.ClassInfo info363 = new StaticObjSerializer.ClassInfo();
			info363.constructor = (() => new President.Models.Defs.AttributeDef());
			info363.listConstructor = ((int x) => new List<President.Models.Defs.AttributeDef>(x));
			info363.type = typeof(President.Models.Defs.AttributeDef);
			table363[key363] = info363;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table364 = StaticObjSerializer.typeTable;
			int key364 = 364;
			// This is the second entry with a discriminator, for BuildingActiveSkill. Its maps are
			// separate objects from those of 360, so a name repeated across entries resolves by
			// entry. "TAKE_HAPPENING" gives 215 under 360 but 554 here, and "DUMMY" likewise
			// differs between 364 and 370.
			StaticObjSerializer.SubClassInfo subInfo364 = new StaticObjSerializer.SubClassInfo();
			subInfo364.type = typeof(President.Models.Defs.BuildingActiveSkill);
			// A null factory again, as with 360. The concrete id has to come from the maps.
			subInfo364.constructor = (() => null);
			subInfo364.listConstructor = ((int x) => new List<President.Models.Defs.BuildingActiveSkill>(x));
			subInfo364.fieldName = "type";
			subInfo364.fieldNameKey = new DicKey("type");
			// 533 is the id of "DUMMY" and of int code 0, so the default and the zero code agree.
			subInfo364.defaultTypeId = 533;
			// Ids run 533 and then 538 to 572, with 534 to 537 absent. An id therefore cannot be
			// worked out from a name's position in this list.
			subInfo364.stringToTypeId = new Dictionary<string, int>
			{

				{
					"DUMMY",
					533
				},

				{
					"PROTECT_BUYOUT",
					538
				},

				{
					"CREATE_METEORITE",
					539
				},

				{
					"INCREASE_BUYOUT_COIN",
					540
				},

				{
					"BOOST_COIN_COMMERCIAL",
					541
				},

				{
					"HIGH_SPEED_COLLECT_COIN",
					542
				},

				{
					"GET_COIN_NUMBER_OF_COMMERCIAL",
					543
				},

				{
					"GET_COIN_RANGE_PEOPLE",
					544
				},

				{
					"GET_COIN_TOTAL_PEOPLE",
					545
				},

				{
					"COLLECT_TAX",
					546
				},

				{
					"GET_COIN_BASE_BUILDING_RANK",
					547
				},

				{
					"MOVE_COIN_FROM_SINGLE",
					548
				},

				{
					"COLLECT_COIN_COMMERCIAL_LOGOUT",
					549
				},

				{
					"RESET_COLLECT_COIN_COMMERCIAL",
					550
				},

				{
					"BOOST_BUYOUT_COMPLETE",
					551
				},

				{
					"PROTECT_METEORITE",
					552
				},

				{
					"CREATE_EVENTPANEL",
					553
				},

				{
					"TAKE_HAPPENING",
					554
				},

				{
					"REDUCE_HAPPENING_HP",
					555
				},

				{
					"SUPPORT_HAPPENING",
					556
				},

				{
					"GET_COIN_ALL_RANGE_COMMERCIAL",
					557
				},

				{
					"GET_COIN_RANGE_COMMERCIAL",
					558
				},

				{
					"GET_COIN_RANGE_HOUSE_SQUARES",
					559
				},

				{
					"GET_RANDOM_ITEM",
					560
				},

				{
					"BOOST_BUILDING_COMPLETE_TIME",
					561
				},

				{
					"BOOST_BUILDING_COMPLETE_TIME_BY_RATE",
					562
				},

				{
					"TAKE_RANDOM_PVP_EVENT",
					563
				},

				{
					"DESTROY_BUILDING_OBJECT_RANDOM",
					564
				},

				{
					"COMPLETE_BUILDING_RANDOM",
					565
				},

				{
					"BOOST_ACTIVE_SKILL_COOL_TIME",
					566
				},

				{
					"FINISH_ALL_PRODUCT_GENERATE_ITEM",
					567
				},

				{
					"FORCE_CANCEL_BUY_OUT",
					568
				},

				{
					"AUTO_COLLECT_OTHER",
					569
				},

				{
					"FEVER_MINING",
					570
				},

				{
					"SNATCH_BUILDINGS",
					571
				},

				{
					"GENERATE_ATTACKER",
					572
				}

			};
			// Codes do not follow the order of the ids: code 1 gives 554 ("TAKE_HAPPENING") while
			// code 4 gives 538 ("PROTECT_BUYOUT"). Codes span 0 to 36 with 14 absent, so an
			// incoming 14, like any unlisted code, finds no entry in this map.
			subInfo364.intToTypeId = new Dictionary<int, int>
			{

				{
					0,
					533
				},

				{
					4,
					538
				},

				{
					11,
					539
				},

				{
					5,
					540
				},

				{
					7,
					541
				},

				{
					15,
					542
				},

				{
					16,
					543
				},

				{
					17,
					544
				},

				{
					18,
					545
				},

				{
					19,
					546
				},

				{
					23,
					547
				},

				{
					6,
					548
				},

				{
					9,
					549
				},

				{
					10,
					550
				},

				{
					8,
					551
				},

				{
					12,
					552
				},

				{
					13,
					553
				},

				{
					1,
					554
				},

				{
					2,
					555
				},

				{
					3,
					556
				},

				{
					21,
					557
				},

				{
					20,
					558
				},

				{
					22,
					559
				},

				{
					24,
					560
				},

				{
					25,
					561
				},

				{
					26,
					562
				},

				{
					27,
					563
				},

				{
					29,
					564
				},

				{
					30,
					565
				},

				{
					34,
					566
				},

				{
					31,
					567
				},

				{
					32,
					568
				},

				{
					33,
					569
				},

				{
					28,
					570
				},

				{
					36,
					571
				},

				{
					35,
					572
				}

			};
			// This method stores nothing under the ids these maps produce, such as 533 to 572 or
			// 215 to 220. A typeTable lookup of one of them finds only what has been registered
			// under that id separately.
			table364[key364] = subInfo364;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table365 = StaticObjSerializer.typeTable;
			int key365 = 365;
			StaticObjSerializer.ClassInfo info365 = new StaticObjSerializer.ClassInfo();
			// Ids 365 to 369 are plain entries placed between two discriminated entries, so the
			// kind of entry does not follow from where its id falls in the range.
			info365.constructor = (() => new President.Models.Defs.BuildingDef());
			info365.listConstructor = ((int x) => new List<President.Models.Defs.BuildingDef>(x));
			info365.type = typeof(President.Models.Defs.BuildingDef);
			table365[key365] = info365;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table366 = StaticObjSerializer.typeTable;
			int key366 = 366;
			StaticObjSerializer.ClassInfo info366 = new StaticObjSerializer.ClassInfo();
			info366.constructor = (() => new President.Models.Defs.BuildingDeleteItemDef());
			info366.listConstructor = ((int x) => new List<President.Models.Defs.BuildingDeleteItemDef>(x));
			info366.type = typeof(President.Models.Defs.BuildingDeleteItemDef);
			table366[key366] = info366;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table367 = StaticObjSerializer.typeTable;
			int key367 = 367;
			StaticObjSerializer.ClassInfo info367 = new StaticObjSerializer.ClassInfo();
			info367.constructor = (() => new President.Models.Defs.BuildingGenerateItemDef());
			info367.listConstructor = ((int x) => new List<President.Models.Defs.BuildingGenerateItemDef>(x));
			info367.type = typeof(President.Models.Defs.BuildingGenerateItemDef);
			table367[key367] = info367;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table368 = StaticObjSerializer.typeTable;
			int key368 = 368;
			StaticObjSerializer.ClassInfo info368 = new StaticObjSerializer.ClassInfo();
			info368.constructor = (() => new President.Models.Defs.BuildingGroupDef());
			info368.listConstructor = ((int x) => new List<President.Models.Defs.BuildingGroupDef>(x));
			info368.type = typeof(President.Models.Defs.BuildingGroupDef);
			table368[key368] = info368;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table369 = StaticObjSerializer.typeTable;
			int key369 = 369;
			StaticObjSerializer.ClassInfo info369 = new StaticObjSerializer.ClassInfo();
			info369.constructor = (() => new President.Models.Defs.BuildingParameterDef());
			info369.listConstructor = ((int x) => new List<President.Models.Defs.BuildingParameterDef>(x));
			info369.type = typeof(President.Models.Defs.BuildingParameterDef);
			table369[key369] = info369;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table370 = StaticObjSerializer.typeTable;
			int key370 = 370;
			// This is the third entry with a discriminator, for BuildingPassiveSkill, and it has
			// the largest maps in this method.
			StaticObjSerializer.SubClassInfo subInfo370 = new StaticObjSerializer.SubClassInfo();
			subInfo370.type = typeof(President.Models.Defs.BuildingPassiveSkill);
			subInfo370.constructor = (() => null);
			subInfo370.listConstructor = ((int x) => new List<President.Models.Defs.BuildingPassiveSkill>(x));
			subInfo370.fieldName = "type";
			subInfo370.fieldNameKey = new DicKey("type");
			// Unlike 364, the default 608 belongs to "NONE" (int code 0), not to "DUMMY", which
			// here is 607 with int code 1.
			subInfo370.defaultTypeId = 608;
			// Ids skip values such as 579, 582, 583 and 588, so consecutive names do not mean
			// consecutive ids. "PERSENT" and "PERCENT" both occur exactly as spelled, and lookups
			// need an exact match, so re-spelling a key would make values carrying the current
			// spelling miss.
			subInfo370.stringToTypeId = new Dictionary<string, int>
			{

				{
					"AREA_COLLECT_COIN_CAPACITY_PERCENT_UP",
					574
				},

				{
					"AREA_COLLECT_COIN_CAPACITY_PERCENT_DOWN",
					575
				},

				{
					"AREA_COLLECT_COIN_CAPACITY_UP",
					576
				},

				{
					"AREA_COLLECT_COIN_CAPACITY_DOWN",
					577
				},

				{
					"ATTACK_DEFENSE_BUILDING",
					578
				},

				{
					"ATTACK_MINE_DEFENSE_BUILDING",
					580
				},

				{
					"ATTACK_REPORT_DEFENSE_BUILDING",
					581
				},

				{
					"RANGE_BUYOUT_SUCCESS_RATE_DOWN",
					584
				},

				{
					"RANGE_BUYOUT_SUCCESS_RATE_UP",
					585
				},

				{
					"AVAILABLE_BUYOUT_PRICE_RATE_DOWN",
					586
				},

				{
					"AVAILABLE_BUYOUT_PRICE_RATE_UP",
					587
				},

				{
					"CASINO_EXCHANGE",
					589
				},

				{
					"CASINO_BET_PVP",
					590
				},

				{
					"CASINO_SLOT",
					591
				},

				{
					"COLLECT_COIN_CAPACITY_PERSENT_UP",
					593
				},

				{
					"COLLECT_COIN_CAPACITY_PERSENT_DOWN",
					594
				},

				{
					"COLLECT_COIN_CAPACITY_UP",
					595
				},

				{
					"COLLECT_COIN_CAPACITY_DOWN",
					596
				},

				{
					"COLLECT_COIN_SPEED_PERSENT_UP",
					598
				},

				{
					"COLLECT_COIN_SPEED_PERSENT_DOWN",
					599
				},

				{
					"COLLECT_COIN_SPEED_UP",
					600
				},

				{
					"COLLECT_COIN_SPEED_DOWN",
					601
				},

				{
					"COLLECT_ITEM_PERSENT_UP",
					603
				},

				{
					"COLLECT_ITEM_PERSENT_DOWN",
					604
				},

				{
					"COLLECT_ITEM_COUNT_UP",
					605
				},

				{
					"COLLECT_ITEM_COUNT_DOWN",
					606
				},

				{
					"DUMMY",
					607
				},

				{
					"NONE",
					608
				},

				{
					"ENERGY_ELECTRIC_PERSENT_UP",
					610
				},

				{
					"ENERGY_ELECTRIC_PERSENT_DOWN",
					611
				},

				{
					"ENERGY_ELECTRIC_COUNT_UP",
					612
				},

				{
					"ENERGY_ELECTRIC_COUNT_DOWN",
					613
				},

				{
					"ENERGY_WATER_PERSENT_UP",
					615
				},

				{
					"ENERGY_WATER_PERSENT_DOWN",
					616
				},

				{
					"ENERGY_WATER_COUNT_UP",
					617
				},

				{
					"ENERGY_WATER_COUNT_DOWN",
					618
				},

				{
					"EVOLVE_BUILDING",
					619
				},

				{
					"HAPPENING_PREVENTION",
					620
				},

				{
					"IMPACTAREA_PEOPLE_COUNT_UP",
					622
				},

				{
					"IMPACTAREA_PEOPLE_COUNT_DOWN",
					623
				},

				{
					"IMPACTAREA_SPACE_COUNT_UP",
					625
				},

				{
					"IMPACTAREA_SPACE_COUNT_DOWN",
					626
				},

				{
					"IMPACTAREA_SPACE_PERSENT_UP",
					627
				},

				{
					"IMPACTAREA_SPACE_PERSENT_DOWN",
					628
				},

				{
					"IMPACTAREA_SPACE_UP",
					629
				},

				{
					"IMPACTAREA_SPACE_DOWN",
					630
				},

				{
					"MARKET",
					631
				},

				{
					"PLACE_FIELDTYPE_COIN_CAPACITY_UP",
					633
				},

				{
					"PLACE_FIELDTYPE_COIN_CAPACITY_DOWN",
					634
				},

				{
					"PLACE_FIELDTYPE_COIN_CAPACITY_PERCENT_UP",
					635
				},

				{
					"PLACE_FIELDTYPE_COIN_CAPACITY_PERCENT_DOWN",
					636
				},

				{
					"PLACE_FIELDTYPE_COLLECT_ITEM_COUNT_UP",
					638
				},

				{
					"PLACE_FIELDTYPE_COLLECT_ITEM_COUNT_DOWN",
					639
				},

				{
					"PLACE_FIELDTYPE_COLLECT_ITEM_PERSENT_UP",
					640
				},

				{
					"PLACE_FIELDTYPE_COLLECT_ITEM_PERSENT_DOWN",
					641
				},

				{
					"PLACE_FIELDTYPE_ENERGY_WATER_COUNT_UP",
					644
				},

				{
					"PLACE_FIELDTYPE_ENERGY_WATER_COUNT_DOWN",
					645
				},

				{
					"PLACE_FIELDTYPE_ENERGY_WATER_PERSENT_UP",
					646
				},

				{
					"PLACE_FIELDTYPE_ENERGY_WATER_PERSENT_DOWN",
					647
				},

				{
					"PLACE_FIELDTYPE_ENERGY_ELECTRIC_COUNT_UP",
					649
				},

				{
					"PLACE_FIELDTYPE_ENERGY_ELECTRIC_COUNT_DOWN",
					650
				},

				{
					"PLACE_FIELDTYPE_ENERGY_ELECTRIC_PERSENT_UP",
					651
				},

				{
					"PLACE_FIELDTYPE_ENERGY_ELECTRIC_PERSENT_DOWN",
					652
				},

				{
					"PLANT_ITEM",
					653
				},

				{
					"CREATE_SABOTEUR",
					654
				},

				{
					"RELEASE_ACTIVE_SKILL",
					655
				},

				{
					"SEND_PEOPLE_PERSENT_UP",
					657
				},

				{
					"SEND_PEOPLE_PERSENT_DOWN",
					658
				},

				{
					"SEND_PEOPLE_UP",
					659
				},

				{
					"SEND_PEOPLE_DOWN",
					660
				},

				{
					"SHIPPING",
					661
				},

				{
					"SET_SNATCH_TARGET",
					662
				},

				{
					"STAY_PEOPLE",
					663
				},

				{
					"SUPPORT_HAPPENING_PARAM",
					664
				}

			};
			// Pairs are out of order: 0 gives 608, 1 gives 607 and 2 gives 663 ("STAY_PEOPLE"),
			// while 73, 75 and 74 give 578, 580 and 581. A string and an int for the same case
			// must land on one id, so editing one map means editing its partner.
			subInfo370.intToTypeId = new Dictionary<int, int>
			{

				{
					46,
					574
				},

				{
					47,
					575
				},

				{
					48,
					576
				},

				{
					49,
					577
				},

				{
					73,
					578
				},

				{
					75,
					580
				},

				{
					74,
					581
				},

				{
					42,
					584
				},

				{
					41,
					585
				},

				{
					45,
					586
				},

				{
					44,
					587
				},

				{
					70,
					589
				},

				{
					71,
					590
				},

				{
					72,
					591
				},

				{
					3,
					593
				},

				{
					4,
					594
				},

				{
					5,
					595
				},

				{
					6,
					596
				},

				{
					38,
					598
				},

				{
					39,
					599
				},

				{
					36,
					600
				},

				{
					37,
					601
				},

				{
					7,
					603
				},

				{
					8,
					604
				},

				{
					9,
					605
				},

				{
					10,
					606
				},

				{
					1,
					607
				},

				{
					0,
					608
				},

				{
					15,
					610
				},

				{
					16,
					611
				},

				{
					17,
					612
				},

				{
					18,
					613
				},

				{
					11,
					615
				},

				{
					12,
					616
				},

				{
					13,
					617
				},

				{
					14,
					618
				},

				{
					31,
					619
				},

				{
					43,
					620
				},

				{
					25,
					622
				},

				{
					26,
					623
				},

				{
					19,
					625
				},

				{
					20,
					626
				},

				{
					21,
					627
				},

				{
					22,
					628
				},

				{
					23,
					629
				},

				{
					24,
					630
				},

				{
					28,
					631
				},

				{
					50,
					633
				},

				{
					51,
					634
				},

				{
					52,
					635
				},

				{
					53,
					636
				},

				{
					60,
					638
				},

				{
					61,
					639
				},

				{
					58,
					640
				},

				{
					59,
					641
				},

				{
					64,
					644
				},

				{
					65,
					645
				},

				{
					62,
					646
				},

				{
					63,
					647
				},

				{
					68,
					649
				},

				{
					69,
					650
				},

				{
					66,
					651
				},

				{
					67,
					652
				},

				{
					29,
					653
				},

				{
					30,
					654
				},

				{
					40,
					655
				},

				{
					34,
					657
				},

				{
					35,
					658
				},

				{
					32,
					659
				},

				{
					33,
					660
				},

				{
					27,
					661
				},

				{
					76,
					662
				},

				{
					2,
					663
				},

				{
					77,
					664
				}
			};
			// Stored under 370. As with 360 and 364, its factory yields null and its own type is
			// BuildingPassiveSkill.
			table370[key370] = subInfo370;
			// From here to 379 every entry is a plain ClassInfo, one id per model type, built with
			// the same four steps as 361.
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table371 = StaticObjSerializer.typeTable;
			int key371 = 371;
			StaticObjSerializer.ClassInfo info371 = new StaticObjSerializer.ClassInfo();
			info371.constructor = (() => new President.Models.Defs.BuildingProductItemDef());
			info371.listConstructor = ((int x) => new List<President.Models.Defs.BuildingProductItemDef>(x));
			info371.type = typeof(President.Models.Defs.BuildingProductItemDef);
			table371[key371] = info371;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table372 = StaticObjSerializer.typeTable;
			int key372 = 372;
			StaticObjSerializer.ClassInfo info372 = new StaticObjSerializer.ClassInfo();
			info372.constructor = (() => new President.Models.Defs.BuildingPromotionDef());
			info372.listConstructor = ((int x) => new List<President.Models.Defs.BuildingPromotionDef>(x));
			info372.type = typeof(President.Models.Defs.BuildingPromotionDef);
			table372[key372] = info372;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table373 = StaticObjSerializer.typeTable;
			int key373 = 373;
			StaticObjSerializer.ClassInfo info373 = new StaticObjSerializer.ClassInfo();
			info373.constructor = (() => new President.Models.Defs.BuildingTypeDef());
			info373.listConstructor = ((int x) => new List<President.Models.Defs.BuildingTypeDef>(x));
			info373.type = typeof(President.Models.Defs.BuildingTypeDef);
			table373[key373] = info373;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table374 = StaticObjSerializer.typeTable;
			int key374 = 374;
			StaticObjSerializer.ClassInfo info374 = new StaticObjSerializer.ClassInfo();
			info374.constructor = (() => new President.Models.Defs.BuildingTypeEffectDef());
			info374.listConstructor = ((int x) => new List<President.Models.Defs.BuildingTypeEffectDef>(x));
			info374.type = typeof(President.Models.Defs.BuildingTypeEffectDef);
			table374[key374] = info374;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table375 = StaticObjSerializer.typeTable;
			int key375 = 375;
			StaticObjSerializer.ClassInfo info375 = new StaticObjSerializer.ClassInfo();
			info375.constructor = (() => new President.Models.Defs.BuildingTypeMobDef());
			info375.listConstructor = ((int x) => new List<President.Models.Defs.BuildingTypeMobDef>(x));
			info375.type = typeof(President.Models.Defs.BuildingTypeMobDef);
			table375[key375] = info375;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table376 = StaticObjSerializer.typeTable;
			int key376 = 376;
			StaticObjSerializer.ClassInfo info376 = new StaticObjSerializer.ClassInfo();
			info376.constructor = (() => new President.Models.Defs.BuyoutRateDef());
			info376.listConstructor = ((int x) => new List<President.Models.Defs.BuyoutRateDef>(x));
			info376.type = typeof(President.Models.Defs.BuyoutRateDef);
			table376[key376] = info376;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table377 = StaticObjSerializer.typeTable;
			int key377 = 377;
			StaticObjSerializer.ClassInfo info377 = new StaticObjSerializer.ClassInfo();
			// It is registered exactly like the Def types around it. Only the key, 377, decides
			// where it sits in the table.
			info377.constructor = (() => new President.Models.Defs.CurveKeyframeModel());
			info377.listConstructor = ((int x) => new List<President.Models.Defs.CurveKeyframeModel>(x));
			info377.type = typeof(President.Models.Defs.CurveKeyframeModel);
			table377[key377] = info377;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table378 = StaticObjSerializer.typeTable;
			int key378 = 378;
			StaticObjSerializer.ClassInfo info378 = new StaticObjSerializer.ClassInfo();
			info378.constructor = (() => new President.Models.Defs.ChatDef());
			info378.listConstructor = ((int x) => new List<President.Models.Defs.ChatDef>(x));
			info378.type = typeof(President.Models.Defs.ChatDef);
			table378[key378] = info378;
			System.Collections.Generic.Dictionary<int, StaticObjSerializer.ClassInfo> table379 = StaticObjSerializer.typeTable;
			int key379 = 379;
			StaticObjSerializer.ClassInfo info379 = new StaticObjSerializer.ClassInfo();
			info379.constructor = (() => new President.Models.Defs.CompanyDef());
			info379.listConstructor = ((int x) => new List<President.Models.Defs.CompanyDef>(x));
			info379.type = typeof(President.Models.Defs.CompanyDef);
			// This is the last write. Afterwards typeTable holds all twenty ids from 360 to 379 as
			// set by this method.
			table379[key379] = info379;
		}
	}
}
