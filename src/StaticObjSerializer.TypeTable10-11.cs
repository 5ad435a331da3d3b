/*
 * Fills the shared static typeTable with ids 200 to 239, each tying an integer type id to a model
 * type, a factory for one new instance and a factory that copies a sequence into a List of exactly
 * that type. Plain ClassInfo entries describe one concrete type. SubClassInfo entries describe a
 * base whose variant is chosen by the value of its "type" field, given either as a name or as an
 * integer, and each of those keys maps to another id in this same table. In every SubClassInfo
 * here, defaultTypeId is the id that "NONE" and 0 also reach. The two methods write disjoint id
 * ranges, so their call order does not change the result, but both must have run before any of
 * these ids is looked up.
 */
using System.Collections.Generic;
using President.Models;
namespace President {
public partial class StaticObjSerializer{
	/// <summary>
	/// Registers ids 200 through 219. Each statement assigns one slot, so running the method again
	/// replaces the same entries with freshly built, equivalent ones.
	/// </summary>
	private static void RegisterTypeTable10(){{
		// The list factory yields a List typed to this exact class, not to a wider base type.
		typeTable[200] =new ClassInfo(){constructor=() => new CaptureEventModel(),listConstructor=x => new List<CaptureEventModel>(x),type = typeof(CaptureEventModel)	};
		// Discriminator for TargetData. The integer codes do not follow the order of the names: 5
		// maps to 205 (CaptureEvolutionTargetData) while 3 maps to 206
		// (CaptureGenreCompleteTargetData). When a variant is added, update both maps so that its
		// name and its number reach the same id. The constructor here yields null rather than a
		// TargetData.
		typeTable[201] =new SubClassInfo(){type = typeof(TargetData),constructor=() => {return null;},listConstructor=x => new List<TargetData>(x),fieldName="type",fieldNameKey=new DicKey("type"),defaultTypeId=202,stringToTypeId=new Dictionary<string,int>(){{"NONE",202},{"CAPTURE_FIRST",203},{"CAPTURE_AMOUNT",204},{"CAPTURE_EVOLUTION",205},{"CAPTURE_GENRE_COMPLETE",206},{"CAPTURE_ALL_COMPLETE",207},},intToTypeId = new Dictionary<int,int>(){{0,202},{1,203},{2,204},{5,205},{3,206},{4,207},}	};
		// Reached by "NONE", by 0 and by defaultTypeId 202 in the TargetData entry above.
		typeTable[202] =new ClassInfo(){constructor=() => new NoneTargetData(),listConstructor=x => new List<NoneTargetData>(x),type = typeof(NoneTargetData)	};
		typeTable[203] =new ClassInfo(){constructor=() => new CaptureFirstTargetData(),listConstructor=x => new List<CaptureFirstTargetData>(x),type = typeof(CaptureFirstTargetData)	};
		typeTable[204] =new ClassInfo(){constructor=() => new CaptureAmountTargetData(),listConstructor=x => new List<CaptureAmountTargetData>(x),type = typeof(CaptureAmountTargetData)	};
		typeTable[205] =new ClassInfo(){constructor=() => new CaptureEvolutionTargetData(),listConstructor=x => new List<CaptureEvolutionTargetData>(x),type = typeof(CaptureEvolutionTargetData)	};
		typeTable[206] =new ClassInfo(){constructor=() => new CaptureGenreCompleteTargetData(),listConstructor=x => new List<CaptureGenreCompleteTargetData>(x),type = typeof(CaptureGenreCompleteTargetData)	};
		typeTable[207] =new ClassInfo(){constructor=() => new CaptureAllCompleteTargetData(),listConstructor=x => new List<CaptureAllCompleteTargetData>(x),type = typeof(CaptureAllCompleteTargetData)	};
		// The NONE variant for area abilities takes the id just before its base at 209, so ids and
		// base-before-variant order need not match.
		typeTable[208] =new ClassInfo(){constructor=() => new NoneAreaAbilityModel(),listConstructor=x => new List<NoneAreaAbilityModel>(x),type = typeof(NoneAreaAbilityModel)	};
		// Unlike TargetData, this base has a real constructor. Integer codes 1 to 4 run in step
		// with the names to ids 210 to 213, for example 3 and "METEORITE" both give 212, and 0 or
		// "NONE" gives 208.
		typeTable[209] =new SubClassInfo(){type = typeof(AreaAbilityModel),constructor=() => new AreaAbilityModel(),listConstructor=x => new List<AreaAbilityModel>(x),fieldName="type",fieldNameKey=new DicKey("type"),defaultTypeId=208,stringToTypeId=new Dictionary<string,int>(){{"NONE",208},{"BUYOUT_PRICE_CHANGE",210},{"COLLECT_LOGOUT_COIN_COMMERCE",211},{"METEORITE",212},{"MOVE_PRICE_CHANGE",213},},intToTypeId = new Dictionary<int,int>(){{0,208},{1,210},{2,211},{3,212},{4,213},}	};
		typeTable[210] =new ClassInfo(){constructor=() => new ChangeBuyoutRateAbilityModel(),listConstructor=x => new List<ChangeBuyoutRateAbilityModel>(x),type = typeof(ChangeBuyoutRateAbilityModel)	};
		typeTable[211] =new ClassInfo(){constructor=() => new ContractMerchantAbilityModel(),listConstructor=x => new List<ContractMerchantAbilityModel>(x),type = typeof(ContractMerchantAbilityModel)	};
		typeTable[212] =new ClassInfo(){constructor=() => new MeteoriteAbilityModel(),listConstructor=x => new List<MeteoriteAbilityModel>(x),type = typeof(MeteoriteAbilityModel)	};
		typeTable[213] =new ClassInfo(){constructor=() => new MovePriceChangeAbilityModel(),listConstructor=x => new List<MovePriceChangeAbilityModel>(x),type = typeof(MovePriceChangeAbilityModel)	};
		// A standalone type: no discriminator in this file maps to 214.
		typeTable[214] =new ClassInfo(){constructor=() => new RectArea(),listConstructor=x => new List<RectArea>(x),type = typeof(RectArea)	};
		// From here on, types are written with the full President.Models.abilities namespace,
		// which the using directive at the top does not import.
		typeTable[215] =new ClassInfo(){constructor=() => new President.Models.abilities.HappeningAbility(),listConstructor=x => new List<President.Models.abilities.HappeningAbility>(x),type = typeof(President.Models.abilities.HappeningAbility)	};
		typeTable[216] =new ClassInfo(){constructor=() => new President.Models.abilities.CollectCoinAbility(),listConstructor=x => new List<President.Models.abilities.CollectCoinAbility>(x),type = typeof(President.Models.abilities.CollectCoinAbility)	};
		typeTable[217] =new ClassInfo(){constructor=() => new President.Models.abilities.CollectItemAbility(),listConstructor=x => new List<President.Models.abilities.CollectItemAbility>(x),type = typeof(President.Models.abilities.CollectItemAbility)	};
		typeTable[218] =new ClassInfo(){constructor=() => new President.Models.abilities.AttackHeadOfficeAbility(),listConstructor=x => new List<President.Models.abilities.AttackHeadOfficeAbility>(x),type = typeof(President.Models.abilities.AttackHeadOfficeAbility)	};
		typeTable[219] =new ClassInfo(){constructor=() => new President.Models.abilities.AttackAroundDefenseBuildingAbility(),listConstructor=x => new List<President.Models.abilities.AttackAroundDefenseBuildingAbility>(x),type = typeof(President.Models.abilities.AttackAroundDefenseBuildingAbility)	};
	}}
	/// <summary>
	/// Registers ids 220 through 239, continuing the numbering where RegisterTypeTable10 stops.
	/// </summary>
	private static void RegisterTypeTable11(){{
		typeTable[220] =new ClassInfo(){constructor=() => new President.Models.abilities.DefenderAbility(),listConstructor=x => new List<President.Models.abilities.DefenderAbility>(x),type = typeof(President.Models.abilities.DefenderAbility)	};
		// Reached by "NONE", by 0 and by defaultTypeId 221 in the BuildingAbilityModel entry
		// below.
		typeTable[221] =new ClassInfo(){constructor=() => new NoneAbilityModel(),listConstructor=x => new List<NoneAbilityModel>(x),type = typeof(NoneAbilityModel)	};
		// Nine variants with integer codes scattered against the ids: 1 ("BROKEN") maps to 231, 2
		// ("FIRE") to 226 and 5 ("HIGH_SPEED_COLLECT_COIN") to 225. The string and integer maps
		// must stay paired one to one, and both must be kept in sync when a variant is added.
		typeTable[222] =new SubClassInfo(){type = typeof(BuildingAbilityModel),constructor=() => new BuildingAbilityModel(),listConstructor=x => new List<BuildingAbilityModel>(x),fieldName="type",fieldNameKey=new DicKey("type"),defaultTypeId=221,stringToTypeId=new Dictionary<string,int>(){{"NONE",221},{"HIGH_SPEED_COLLECT_COIN",225},{"FIRE",226},{"MONSTER_BROKEN",227},{"MONSTER_HALF_BROKEN",228},{"AUTO_COLLECT_OTHER",229},{"BROKEN",231},{"DEFENSE_BUILDING",232},{"GENERATE_ATTACKER",233},},intToTypeId = new Dictionary<int,int>(){{0,221},{5,225},{2,226},{3,227},{4,228},{6,229},{1,231},{7,232},{8,233},}	};
		typeTable[223] =new ClassInfo(){constructor=() => new NotAvailableBuildingAbilityModel(),listConstructor=x => new List<NotAvailableBuildingAbilityModel>(x),type = typeof(NotAvailableBuildingAbilityModel)	};
		typeTable[224] =new ClassInfo(){constructor=() => new RepairableAbilityModel(),listConstructor=x => new List<RepairableAbilityModel>(x),type = typeof(RepairableAbilityModel)	};
		// Reached through "HIGH_SPEED_COLLECT_COIN" or 5 in the map above.
		typeTable[225] =new ClassInfo(){constructor=() => new HighSpeedCollectAbilityModel(),listConstructor=x => new List<HighSpeedCollectAbilityModel>(x),type = typeof(HighSpeedCollectAbilityModel)	};
		typeTable[226] =new ClassInfo(){constructor=() => new FireBuildingAbilityModel(),listConstructor=x => new List<FireBuildingAbilityModel>(x),type = typeof(FireBuildingAbilityModel)	};
		typeTable[227] =new ClassInfo(){constructor=() => new MonsterBrokenBuildingAbilityModel(),listConstructor=x => new List<MonsterBrokenBuildingAbilityModel>(x),type = typeof(MonsterBrokenBuildingAbilityModel)	};
		typeTable[228] =new ClassInfo(){constructor=() => new MonsterHalfBrokenBuildingAbilityModel(),listConstructor=x => new List<MonsterHalfBrokenBuildingAbilityModel>(x),type = typeof(MonsterHalfBrokenBuildingAbilityModel)	};
		typeTable[229] =new ClassInfo(){constructor=() => new AutoCollectOtherBuildingAbilityModel(),listConstructor=x => new List<AutoCollectOtherBuildingAbilityModel>(x),type = typeof(AutoCollectOtherBuildingAbilityModel)	};
		typeTable[230] =new ClassInfo(){constructor=() => new AttackerBuildingAbilityModel(),listConstructor=x => new List<AttackerBuildingAbilityModel>(x),type = typeof(AttackerBuildingAbilityModel)	};
		typeTable[231] =new ClassInfo(){constructor=() => new BrokenBuildingAbilityModel(),listConstructor=x => new List<BrokenBuildingAbilityModel>(x),type = typeof(BrokenBuildingAbilityModel)	};
		// Reached through "DEFENSE_BUILDING" or 7, the last code but one in the building ability
		// map.
		typeTable[232] =new ClassInfo(){constructor=() => new DefenseBuildingAbilityModel(),listConstructor=x => new List<DefenseBuildingAbilityModel>(x),type = typeof(DefenseBuildingAbilityModel)	};
		typeTable[233] =new ClassInfo(){constructor=() => new GenerateAttackerAbilityModel(),listConstructor=x => new List<GenerateAttackerAbilityModel>(x),type = typeof(GenerateAttackerAbilityModel)	};
		// Registered ahead of its base at 236. It is the variant reached by "USER" or by the
		// integer 2.
		typeTable[234] =new ClassInfo(){constructor=() => new BuildingModel(),listConstructor=x => new List<BuildingModel>(x),type = typeof(BuildingModel)	};
		typeTable[235] =new ClassInfo(){constructor=() => new NoneBuildingModel(),listConstructor=x => new List<NoneBuildingModel>(x),type = typeof(NoneBuildingModel)	};
		// The discriminator points to ids on both sides of this entry: "USER" and 2 give 234
		// above, while "OBJECT" and 1 give 237 below. So the integer code, the id and the type
		// name follow no common order.
		typeTable[236] =new SubClassInfo(){type = typeof(BaseBuildingModel),constructor=() => new BaseBuildingModel(),listConstructor=x => new List<BaseBuildingModel>(x),fieldName="type",fieldNameKey=new DicKey("type"),defaultTypeId=235,stringToTypeId=new Dictionary<string,int>(){{"USER",234},{"NONE",235},{"OBJECT",237},},intToTypeId = new Dictionary<int,int>(){{2,234},{0,235},{1,237},}	};
		// Reached through "OBJECT" or the integer 1.
		typeTable[237] =new ClassInfo(){constructor=() => new BlankBuildingModel(),listConstructor=x => new List<BlankBuildingModel>(x),type = typeof(BlankBuildingModel)	};
		// Reached by "NONE", by 0 and by defaultTypeId 238 in the promotion entry below.
		typeTable[238] =new ClassInfo(){constructor=() => new NoneBuildingPromotionModel(),listConstructor=x => new List<NoneBuildingPromotionModel>(x),type = typeof(NoneBuildingPromotionModel)	};
		// As with TargetData, the base constructor yields null. "LEVEL_UP" is paired with 2 and
		// reaches 240, while "PROMOTION" is paired with 1 and reaches 241, so again the codes and
		// ids run in opposite order.
		typeTable[239] =new SubClassInfo(){type = typeof(BuildingPromotionModel),constructor=() => {return null;},listConstructor=x => new List<BuildingPromotionModel>(x),fieldName="type",fieldNameKey=new DicKey("type"),defaultTypeId=238,stringToTypeId=new Dictionary<string,int>(){{"NONE",238},{"LEVEL_UP",240},{"PROMOTION",241},},intToTypeId = new Dictionary<int,int>(){{0,238},{2,240},{1,241},}	};
	}}
}}
