/*
 * Fills slots 240 through 279 of the serializer's shared typeTable, pairing each numeric id with a
 * model type, a factory for one instance and a factory for a list of that type with a given
 * starting capacity. RegisterTypeTable12 writes ids 240 to 259 and RegisterTypeTable13 writes ids
 * 260 to 279; both are static, take no arguments and only assign into typeTable. Entry 278 is a
 * SubClassInfo for Condition that carries a field name, a default id and two lookup maps, one
 * keyed by string and one by int, whose values are ids in the same table. Every id from 245 to 277
 * except 266 is a value in both maps. Three entries, 266, 278 and 279, have an instance
 * constructor that returns null.
 */
using System.Collections.Generic;

namespace President
{
    public partial class StaticObjSerializer
    {
		/// <summary>
		/// Assigns ids 240 to 259 in ascending order, one ClassInfo each. Ids 245 to 259 are also
		/// the target values of the maps in entry 278, so renumbering one here without changing
		/// those maps would make a map key lead to whatever type then occupies the old number.
		/// </summary>
		static private void RegisterTypeTable12()
        {
            // Each ClassInfo bundles three things for one id: constructor builds an empty
            // instance, listConstructor builds a List of the same type with capacity x, and type
            // holds the Type object. List<T>(int) throws ArgumentOutOfRangeException for a
            // negative x, so callers must pass zero or more. Assigning by index replaces whatever
            // entry was stored at that id before.
            typeTable[240] = new ClassInfo()
            {
                constructor = () => new President.Models.LevelUpPromotionModel(),
                listConstructor = (int x) => new List<President.Models.LevelUpPromotionModel>(x),
                type = typeof(President.Models.LevelUpPromotionModel),
            }; 
            // Like 240, this id is not a value in either map of entry 278, so it can't be chosen
            // through the condition field lookup.
            typeTable[241] = new ClassInfo()
            {
                constructor = () => new President.Models.NormalBuildingPromotionModel(),
                listConstructor = (int x) => new List<President.Models.NormalBuildingPromotionModel>(x),
                type = typeof(President.Models.NormalBuildingPromotionModel),
            }; 
            // Ids 240 to 244 sit outside the range that the Condition maps target, which starts at
            // 245.
            typeTable[242] = new ClassInfo()
            {
                constructor = () => new President.Models.ColorModel(),
                listConstructor = (int x) => new List<President.Models.ColorModel>(x),
                type = typeof(President.Models.ColorModel),
            }; 
            typeTable[243] = new ClassInfo()
            {
                constructor = () => new President.Models.CommentModel(),
                listConstructor = (int x) => new List<President.Models.CommentModel>(x),
                type = typeof(President.Models.CommentModel),
            }; 
            // BuildingCondition at 244 is not a target of entry 278's maps; the lowest condition
            // id those maps reach is 245.
            typeTable[244] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingCondition(),
                listConstructor = (int x) => new List<President.Models.BuildingCondition>(x),
                type = typeof(President.Models.BuildingCondition),
            }; 
            // Reached from entry 278 by the string key "START_PLOT_BUILDING" or the int key 46;
            // both resolve to 245.
            typeTable[245] = new ClassInfo()
            {
                constructor = () => new President.Models.StartPlotBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.StartPlotBuildingCondition>(x),
                type = typeof(President.Models.StartPlotBuildingCondition),
            }; 
            // "MOVE_BUILDING" and int key 54 both resolve to this id.
            typeTable[246] = new ClassInfo()
            {
                constructor = () => new President.Models.MoveBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.MoveBuildingCondition>(x),
                type = typeof(President.Models.MoveBuildingCondition),
            }; 
            typeTable[247] = new ClassInfo()
            {
                constructor = () => new President.Models.ReleaseObstacleCondition(),
                listConstructor = (int x) => new List<President.Models.ReleaseObstacleCondition>(x),
                type = typeof(President.Models.ReleaseObstacleCondition),
            }; 
            // "COMPLETE_BUILDING_CATEGORY_GROUP" and int key 47 resolve here; int keys don't
            // follow id order, for example 46 maps to 245 but 47 maps to 248.
            typeTable[248] = new ClassInfo()
            {
                constructor = () => new President.Models.CompleteBuildingCategoryGroupCondition(),
                listConstructor = (int x) => new List<President.Models.CompleteBuildingCategoryGroupCondition>(x),
                type = typeof(President.Models.CompleteBuildingCategoryGroupCondition),
            }; 
            typeTable[249] = new ClassInfo()
            {
                constructor = () => new President.Models.PromoteBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.PromoteBuildingCondition>(x),
                type = typeof(President.Models.PromoteBuildingCondition),
            }; 
            // Reached by the string key "BUILDING" and the int key 7.
            typeTable[250] = new ClassInfo()
            {
                constructor = () => new President.Models.FindBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.FindBuildingCondition>(x),
                type = typeof(President.Models.FindBuildingCondition),
            }; 
            typeTable[251] = new ClassInfo()
            {
                constructor = () => new President.Models.FindBuildingParamCondition(),
                listConstructor = (int x) => new List<President.Models.FindBuildingParamCondition>(x),
                type = typeof(President.Models.FindBuildingParamCondition),
            }; 
            // "CONNECTED_TO_ROAD_BUILDING" with int key 17 leads here, and the paired
            // "NOT_CONNECTED_TO_ROAD_BUILDING" with 18 leads to the next id, 253.
            typeTable[252] = new ClassInfo()
            {
                constructor = () => new President.Models.IsConnectToRoadBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.IsConnectToRoadBuildingCondition>(x),
                type = typeof(President.Models.IsConnectToRoadBuildingCondition),
            }; 
            typeTable[253] = new ClassInfo()
            {
                constructor = () => new President.Models.IsNotConnectToRoadBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.IsNotConnectToRoadBuildingCondition>(x),
                type = typeof(President.Models.IsNotConnectToRoadBuildingCondition),
            }; 
            // "CREATE_BUILDING" with int 9 lands here; ids 254 to 261 are reached by consecutive
            // int keys 9 to 16.
            typeTable[254] = new ClassInfo()
            {
                constructor = () => new President.Models.CreateBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.CreateBuildingCondition>(x),
                type = typeof(President.Models.CreateBuildingCondition),
            }; 
            typeTable[255] = new ClassInfo()
            {
                constructor = () => new President.Models.ReadyBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.ReadyBuildingCondition>(x),
                type = typeof(President.Models.ReadyBuildingCondition),
            }; 
            typeTable[256] = new ClassInfo()
            {
                constructor = () => new President.Models.CompleteBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.CompleteBuildingCondition>(x),
                type = typeof(President.Models.CompleteBuildingCondition),
            }; 
            typeTable[257] = new ClassInfo()
            {
                constructor = () => new President.Models.ReleaseBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.ReleaseBuildingCondition>(x),
                type = typeof(President.Models.ReleaseBuildingCondition),
            }; 
            typeTable[258] = new ClassInfo()
            {
                constructor = () => new President.Models.EntryBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.EntryBuildingCondition>(x),
                type = typeof(President.Models.EntryBuildingCondition),
            }; 
            // Last id written by RegisterTypeTable12; "ENTRY_OBJECT" and int key 14 resolve here.
            typeTable[259] = new ClassInfo()
            {
                constructor = () => new President.Models.EntryObjectCondition(),
                listConstructor = (int x) => new List<President.Models.EntryObjectCondition>(x),
                type = typeof(President.Models.EntryObjectCondition),
            }; 
        }

        /// <summary>
        /// Assigns ids 260 to 279, including the Condition dispatch entry at 278 whose default
        /// points at 277, written just before it in the same method.
        /// </summary>
        static private void RegisterTypeTable13()
        {
            // The string key that leads here is "UPGRADE_BUILDING" (int 15), not a key spelled
            // after the class name.
            typeTable[260] = new ClassInfo()
            {
                constructor = () => new President.Models.RankUpBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.RankUpBuildingCondition>(x),
                type = typeof(President.Models.RankUpBuildingCondition),
            }; 
            typeTable[261] = new ClassInfo()
            {
                constructor = () => new President.Models.LevelUpBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.LevelUpBuildingCondition>(x),
                type = typeof(President.Models.LevelUpBuildingCondition),
            }; 
            // "HAS_BROKEN" with int 61 leads here and "HAS_NOT_BROKEN" with int 62 leads to 263.
            typeTable[262] = new ClassInfo()
            {
                constructor = () => new President.Models.HasBrokenCondition(),
                listConstructor = (int x) => new List<President.Models.HasBrokenCondition>(x),
                type = typeof(President.Models.HasBrokenCondition),
            }; 
            typeTable[263] = new ClassInfo()
            {
                constructor = () => new President.Models.HasNotBrokenCondition(),
                listConstructor = (int x) => new List<President.Models.HasNotBrokenCondition>(x),
                type = typeof(President.Models.HasNotBrokenCondition),
            }; 
            typeTable[264] = new ClassInfo()
            {
                constructor = () => new President.Models.PassiveSkillBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.PassiveSkillBuildingCondition>(x),
                type = typeof(President.Models.PassiveSkillBuildingCondition),
            }; 
            // "HAS_PLACE_FIELD_TYPE_BUILDING" with int 85 resolves here; the similar key
            // "PLACE_FIELD_TYPE_BUILDING" with int 83 goes to 276 instead.
            typeTable[265] = new ClassInfo()
            {
                constructor = () => new President.Models.HasPlaceFieldtypeBuilding(),
                listConstructor = (int x) => new List<President.Models.HasPlaceFieldtypeBuilding>(x),
                type = typeof(President.Models.HasPlaceFieldtypeBuilding),
            }; 
            // The instance constructor returns null, so a caller asking this id for one object
            // gets null, while listConstructor still yields a typed List. No key in either map of
            // entry 278 resolves to 266.
            typeTable[266] = new ClassInfo()
            {
                constructor = () => null,
                listConstructor = (int x) => new List<President.Models.TargetBuildingCondtion>(x),
                type = typeof(President.Models.TargetBuildingCondtion),
            }; 
            // Reached by "TARGET_BUILDING_PEOPLE" or int 73.
            typeTable[267] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingPeopleCondtion(),
                listConstructor = (int x) => new List<President.Models.BuildingPeopleCondtion>(x),
                type = typeof(President.Models.BuildingPeopleCondtion),
            }; 
            typeTable[268] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingHasEffectiveBuildingId(),
                listConstructor = (int x) => new List<President.Models.BuildingHasEffectiveBuildingId>(x),
                type = typeof(President.Models.BuildingHasEffectiveBuildingId),
            }; 
            typeTable[269] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingHasEffectiveBuildingType(),
                listConstructor = (int x) => new List<President.Models.BuildingHasEffectiveBuildingType>(x),
                type = typeof(President.Models.BuildingHasEffectiveBuildingType),
            }; 
            typeTable[270] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingHasSupportBuildingType(),
                listConstructor = (int x) => new List<President.Models.BuildingHasSupportBuildingType>(x),
                type = typeof(President.Models.BuildingHasSupportBuildingType),
            }; 
            // "HAS_SUPPORT_BUILDING_ID" maps to 271 through int 81, while
            // "HAS_SUPPORT_BUILDING_TYPE" maps to 270 through int 82, the reverse of their id
            // order.
            typeTable[271] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingHasSupportBuildingId(),
                listConstructor = (int x) => new List<President.Models.BuildingHasSupportBuildingId>(x),
                type = typeof(President.Models.BuildingHasSupportBuildingId),
            }; 
            typeTable[272] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingCanEvolveHouse(),
                listConstructor = (int x) => new List<President.Models.BuildingCanEvolveHouse>(x),
                type = typeof(President.Models.BuildingCanEvolveHouse),
            }; 
            typeTable[273] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingHasOverPeopleRate(),
                listConstructor = (int x) => new List<President.Models.BuildingHasOverPeopleRate>(x),
                type = typeof(President.Models.BuildingHasOverPeopleRate),
            }; 
            // "TO_PROGRESS_TIME" with int 78 leads here and "FROM_PROGRESS_TIME" with int 79 leads
            // to 275.
            typeTable[274] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingToProgressTime(),
                listConstructor = (int x) => new List<President.Models.BuildingToProgressTime>(x),
                type = typeof(President.Models.BuildingToProgressTime),
            }; 
            typeTable[275] = new ClassInfo()
            {
                constructor = () => new President.Models.BuildingFromProgressTime(),
                listConstructor = (int x) => new List<President.Models.BuildingFromProgressTime>(x),
                type = typeof(President.Models.BuildingFromProgressTime),
            }; 
            typeTable[276] = new ClassInfo()
            {
                constructor = () => new President.Models.PlaceFieldTypeBuildingCondition(),
                listConstructor = (int x) => new List<President.Models.PlaceFieldTypeBuildingCondition>(x),
                type = typeof(President.Models.PlaceFieldTypeBuildingCondition),
            }; 
            // Id 277 is the defaultTypeId of entry 278 and is also the explicit target of the
            // string "NOT_IMPLEMENTED" and of int key 0.
            typeTable[277] = new ClassInfo()
            {
                constructor = () => new President.Models.NotImplementedCondition(),
                listConstructor = (int x) => new List<President.Models.NotImplementedCondition>(x),
                type = typeof(President.Models.NotImplementedCondition),
            }; 
            // A SubClassInfo for Condition: its own constructor returns null, and it names the
            // field "type" (also held as a DicKey) together with two maps from a string or an int
            // to a typeTable id, plus defaultTypeId 277. Example: "COIN" and int 3 both map to
            // 283, and "MOB_TAP" and int 28 both map to 351. Both maps are built with collection
            // initializers, which call Add, so a duplicated key in either map throws
            // ArgumentException when RegisterTypeTable13 runs.
            typeTable[278] = new SubClassInfo()
            {
                type = typeof(President.Models.Condition),
                constructor = () => null,
                listConstructor = (int x) => new List<President.Models.Condition>(x),
                fieldName = "type",
                fieldNameKey = new DicKey("type"),
                defaultTypeId = 277,
                stringToTypeId = new Dictionary<string, int>
		        {
			        {"START_PLOT_BUILDING" , 245},
			        {"MOVE_BUILDING" , 246},
			        {"RELEASE_OBSTACLE" , 247},
			        {"COMPLETE_BUILDING_CATEGORY_GROUP" , 248},
			        {"PROMOTE_BUILDING" , 249},
			        {"BUILDING" , 250},
			        {"BUILDING_PARAM" , 251},
			        {"CONNECTED_TO_ROAD_BUILDING" , 252},
			        {"NOT_CONNECTED_TO_ROAD_BUILDING" , 253},
			        {"CREATE_BUILDING" , 254},
			        {"READY_BUILDING" , 255},
			        {"COMPLETE_BUILDING" , 256},
			        {"RELEASE_BUILDING" , 257},
			        {"ENTRY_BUILDING" , 258},
			        {"ENTRY_OBJECT" , 259},
			        {"UPGRADE_BUILDING" , 260},
			        {"LEVELUP_BUILDING" , 261},
			        {"HAS_BROKEN" , 262},
			        {"HAS_NOT_BROKEN" , 263},
			        {"PASSIVE_SKILL_BUILDING" , 264},
			        {"HAS_PLACE_FIELD_TYPE_BUILDING" , 265},
			        {"TARGET_BUILDING_PEOPLE" , 267},
			        {"HAS_EFFECTIVE_BUILDING_ID" , 268},
			        {"HAS_EFFECTIVE_BUILDING_TYPE" , 269},
			        {"HAS_SUPPORT_BUILDING_TYPE" , 270},
			        {"HAS_SUPPORT_BUILDING_ID" , 271},
			        {"CAN_EVOLVE_HOUSE" , 272},
			        {"HAS_OVER_PEOPLE_RATE" , 273},
			        {"TO_PROGRESS_TIME" , 274},
			        {"FROM_PROGRESS_TIME" , 275},
			        {"PLACE_FIELD_TYPE_BUILDING" , 276},
			        {"NOT_IMPLEMENTED" , 277},
			        {"MISSION" , 280},
			        {"AREA" , 281},
			        {"SCENE" , 282},
			        {"COIN" , 283},
			        {"BATTLEPOINT" , 284},
			        {"GOLD" , 285},
			        {"ITEM" , 286},
			        {"PEOPLE" , 287},
			        {"NONE" , 288},
			        {"UNDER_VALUE_POPULATION" , 289},
			        {"PEOPLE_RANGE" , 290},
			        {"LEVEL" , 291},
			        {"ELECTRICITY" , 292},
			        {"WATER" , 293},
			        {"LAND_RANGE" , 294},
			        {"BUYOUT" , 295},
			        {"BUYOUTBATTLEFIRST" , 296},
			        {"BUYOUTBATTLELAST" , 297},
			        {"SHOP_BUTTON" , 298},
			        {"SHORTAGE_WATER" , 299},
			        {"SHORTAGE_ELECTRICITY" , 300},
			        {"SHORTAGE_RESOURCES" , 301},
			        {"ENOUGH_WATER" , 302},
			        {"ENOUGH_ELECTRICITY" , 303},
			        {"ENOUGH_RESOURCES" , 304},
			        {"SHORTAGE_COIN" , 305},
			        {"CREATE_HAPPENING" , 307},
			        {"COMPLETE_HAPPENING" , 308},
			        {"CREATE_PRODUCT" , 310},
			        {"COMPLETE_PRODUCT" , 311},
			        {"FOLLOW" , 312},
			        {"SEND_GIFT" , 313},
			        {"NEVER" , 314},
			        {"TAP_OBSTACLE" , 315},
			        {"RATE" , 316},
			        {"HAS_HAPPENING" , 317},
			        {"TRAVEL" , 318},
			        {"POPULATION" , 319},
			        {"HAS_SURPRISE" , 320},
			        {"HAS_NOT_SURPRISE" , 321},
			        {"IS_MULTI" , 322},
			        {"IS_PSEUDO" , 323},
			        {"IS_MYCITY" , 324},
			        {"IS_OTHERCITY" , 325},
			        {"TUTORIAL_MULTI_ROOM_ID" , 326},
			        {"MAIN_STATE" , 327},
			        {"HAS_HUNT" , 328},
			        {"HAS_NOT_HUNT" , 329},
			        {"SHOW_RANKING" , 330},
			        {"USE_VIEWMODE" , 331},
			        {"VISIT_FRIEND" , 332},
			        {"CONNECT_FACEBOOK" , 333},
			        {"ROB_ITEM" , 334},
			        {"ROB_COIN" , 335},
			        {"HARVEST_VEGETABLES" , 336},
			        {"DO_REVENGE" , 337},
			        {"REMOVE_FRIENDS_TRASH" , 338},
			        {"HAPPENING_FIRE" , 339},
			        {"ATTACK_COUNT" , 340},
			        {"PVP_COUNT" , 341},
			        {"HAPPENING_DISEASE" , 342},
			        {"HAPPENING_INFRA_DOWN" , 343},
			        {"COMPLETE_AUTOGENERATED_PRODUCT" , 344},
			        {"SHARE_LANDSCAPE" , 345},
			        {"SUPPORTED_BUILDING" , 346},
			        {"UNSUPPORTED_BUILDING" , 347},
			        {"POWERUP_WATER" , 348},
			        {"SUPPORTING_BUILDING" , 349},
			        {"MOB_TAP" , 351},
			        {"MOB_RECOVER_STALL" , 352},
			        {"MOB_BALLOON" , 353},
			        {"MOB_TYPE_TAP" , 354},
			    }, 
                intToTypeId = new Dictionary<int, int>
		        {
			        {46 , 245},
			        {54 , 246},
			        {53 , 247},
			        {47 , 248},
			        {59 , 249},
			        {7 , 250},
			        {8 , 251},
			        {17 , 252},
			        {18 , 253},
			        {9 , 254},
			        {10 , 255},
			        {11 , 256},
			        {12 , 257},
			        {13 , 258},
			        {14 , 259},
			        {15 , 260},
			        {16 , 261},
			        {61 , 262},
			        {62 , 263},
			        {60 , 264},
			        {85 , 265},
			        {73 , 267},
			        {74 , 268},
			        {75 , 269},
			        {82 , 270},
			        {81 , 271},
			        {76 , 272},
			        {77 , 273},
			        {78 , 274},
			        {79 , 275},
			        {83 , 276},
			        {0 , 277},
			        {1 , 280},
			        {84 , 281},
			        {2 , 282},
			        {3 , 283},
			        {4 , 284},
			        {5 , 285},
			        {6 , 286},
			        {19 , 287},
			        {80 , 288},
			        {20 , 289},
			        {21 , 290},
			        {22 , 291},
			        {23 , 292},
			        {24 , 293},
			        {55 , 294},
			        {25 , 295},
			        {26 , 296},
			        {27 , 297},
			        {31 , 298},
			        {32 , 299},
			        {33 , 300},
			        {34 , 301},
			        {35 , 302},
			        {36 , 303},
			        {37 , 304},
			        {38 , 305},
			        {39 , 307},
			        {41 , 308},
			        {42 , 310},
			        {43 , 311},
			        {44 , 312},
			        {45 , 313},
			        {48 , 314},
			        {49 , 315},
			        {50 , 316},
			        {40 , 317},
			        {57 , 318},
			        {58 , 319},
			        {63 , 320},
			        {64 , 321},
			        {65 , 322},
			        {66 , 323},
			        {67 , 324},
			        {68 , 325},
			        {69 , 326},
			        {70 , 327},
			        {71 , 328},
			        {72 , 329},
			        {87 , 330},
			        {88 , 331},
			        {89 , 332},
			        {93 , 333},
			        {91 , 334},
			        {90 , 335},
			        {95 , 336},
			        {92 , 337},
			        {96 , 338},
			        {99 , 339},
			        {97 , 340},
			        {98 , 341},
			        {101 , 342},
			        {100 , 343},
			        {102 , 344},
			        {103 , 345},
			        {51 , 346},
			        {52 , 347},
			        {56 , 348},
			        {104 , 349},
			        {28 , 351},
			        {29 , 352},
			        {30 , 353},
			        {86 , 354},
			    },
            };
            // Like 266 and 278, this entry's instance constructor returns null. Id 279 is not a
            // value in either map of entry 278, and the ids from 280 upward that those maps use
            // are not written by either method here.
            typeTable[279] = new ClassInfo()
            {
                constructor = () => null,
                listConstructor = (int x) => new List<President.Models.TargetUserCondtion>(x),
                type = typeof(President.Models.TargetUserCondtion),
            }; 
        }
    }
}
