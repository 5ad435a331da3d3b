/*
 * Fills numbered slots of the shared typeTable with entries that each tie an integer id to a
 * concrete model type, a parameterless factory for it and a factory for a typed List of it.
 * RegisterTypeTable8 covers ids 160 to 179 and RegisterTypeTable9 covers ids 180 to 199, and each
 * assignment replaces whatever the slot held before. Most entries are plain ClassInfo records. Id
 * 197 is a SubClassInfo for EventModel that also carries lookup tables. These turn a "type" field
 * value, given as a string or an integer, into another id of the same table: 198 or 199, both
 * registered right after it, or 200.
 */
using System.Collections.Generic;

namespace President
{
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Registers ids 160 through 179, one ClassInfo per action model, each id one above the one
		/// before. Every entry names the same type in its constructor lambda, its listConstructor
		/// lambda and its type field. Changing a model type means editing all three in that entry,
		/// or the factories and the recorded Type will disagree.
		/// </summary>
		static void RegisterTypeTable8()
		{
			// The constructor lambda calls the parameterless constructor, so the model type must
			// keep one. listConstructor passes its single argument unchanged to the List
			// constructor for that type, so the result is a List of exactly this model type rather
			// than of a base type.
			typeTable[160] = new ClassInfo()
			{
				constructor = () => new global::President.Models.CollectTaxAction(),
				listConstructor = (x) => new List<global::President.Models.CollectTaxAction>(x),
				type = typeof(global::President.Models.CollectTaxAction)
			};
			// Each slot gets a fresh ClassInfo whose lambdas capture nothing, so entries share no
			// state and their order within the method does not affect the result.
			typeTable[161] = new ClassInfo()
			{
				constructor = () => new global::President.Models.CompleteBuildingRandomAction(),
				listConstructor = (x) => new List<global::President.Models.CompleteBuildingRandomAction>(x),
				type = typeof(global::President.Models.CompleteBuildingRandomAction)
			};
			typeTable[162] = new ClassInfo()
			{
				constructor = () => new global::President.Models.ContractMerchantAction(),
				listConstructor = (x) => new List<global::President.Models.ContractMerchantAction>(x),
				type = typeof(global::President.Models.ContractMerchantAction)
			};
			typeTable[163] = new ClassInfo()
			{
				constructor = () => new global::President.Models.DefenseMeteoriteAction(),
				listConstructor = (x) => new List<global::President.Models.DefenseMeteoriteAction>(x),
				type = typeof(global::President.Models.DefenseMeteoriteAction)
			};
			typeTable[164] = new ClassInfo()
			{
				constructor = () => new global::President.Models.DestroyBuildingObjectRandomAction(),
				listConstructor = (x) => new List<global::President.Models.DestroyBuildingObjectRandomAction>(x),
				type = typeof(global::President.Models.DestroyBuildingObjectRandomAction)
			};
			typeTable[165] = new ClassInfo()
			{
				constructor = () => new global::President.Models.FeverMiningActiveSkillAction(),
				listConstructor = (x) => new List<global::President.Models.FeverMiningActiveSkillAction>(x),
				type = typeof(global::President.Models.FeverMiningActiveSkillAction)
			};
			typeTable[166] = new ClassInfo()
			{
				constructor = () => new global::President.Models.FinishAllProductGenerateItemAction(),
				listConstructor = (x) => new List<global::President.Models.FinishAllProductGenerateItemAction>(x),
				type = typeof(global::President.Models.FinishAllProductGenerateItemAction)
			};
			// Ids are fixed positions written by hand, not derived from type names, so renumbering
			// a slot here changes which type that number selects in typeTable.
			typeTable[167] = new ClassInfo()
			{
				constructor = () => new global::President.Models.GetCoinActiveSkillAction(),
				listConstructor = (x) => new List<global::President.Models.GetCoinActiveSkillAction>(x),
				type = typeof(global::President.Models.GetCoinActiveSkillAction)
			};
			typeTable[168] = new ClassInfo()
			{
				constructor = () => new global::President.Models.GetCoinAreaBuildingIdsAction(),
				listConstructor = (x) => new List<global::President.Models.GetCoinAreaBuildingIdsAction>(x),
				type = typeof(global::President.Models.GetCoinAreaBuildingIdsAction)
			};
			typeTable[169] = new ClassInfo()
			{
				constructor = () => new global::President.Models.GetCoinNumberOfCommercialAction(),
				listConstructor = (x) => new List<global::President.Models.GetCoinNumberOfCommercialAction>(x),
				type = typeof(global::President.Models.GetCoinNumberOfCommercialAction)
			};
			typeTable[170] = new ClassInfo()
			{
				constructor = () => new global::President.Models.GetCoinRangeBuildingTypeAction(),
				listConstructor = (x) => new List<global::President.Models.GetCoinRangeBuildingTypeAction>(x),
				type = typeof(global::President.Models.GetCoinRangeBuildingTypeAction)
			};
			typeTable[171] = new ClassInfo()
			{
				constructor = () => new global::President.Models.GetCoinRangePeopleAction(),
				listConstructor = (x) => new List<global::President.Models.GetCoinRangePeopleAction>(x),
				type = typeof(global::President.Models.GetCoinRangePeopleAction)
			};
			typeTable[172] = new ClassInfo()
			{
				constructor = () => new global::President.Models.GetCoinRangeSquareAction(),
				listConstructor = (x) => new List<global::President.Models.GetCoinRangeSquareAction>(x),
				type = typeof(global::President.Models.GetCoinRangeSquareAction)
			};
			typeTable[173] = new ClassInfo()
			{
				constructor = () => new global::President.Models.GetCoinTotalPeopleAction(),
				listConstructor = (x) => new List<global::President.Models.GetCoinTotalPeopleAction>(x),
				type = typeof(global::President.Models.GetCoinTotalPeopleAction)
			};
			typeTable[174] = new ClassInfo()
			{
				constructor = () => new global::President.Models.GetRandomItemActiveSkillAction(),
				listConstructor = (x) => new List<global::President.Models.GetRandomItemActiveSkillAction>(x),
				type = typeof(global::President.Models.GetRandomItemActiveSkillAction)
			};
			typeTable[175] = new ClassInfo()
			{
				constructor = () => new global::President.Models.HighSpeedCollectCoinAction(),
				listConstructor = (x) => new List<global::President.Models.HighSpeedCollectCoinAction>(x),
				type = typeof(global::President.Models.HighSpeedCollectCoinAction)
			};
			typeTable[176] = new ClassInfo()
			{
				constructor = () => new global::President.Models.MoveCoinToPvPAction(),
				listConstructor = (x) => new List<global::President.Models.MoveCoinToPvPAction>(x),
				type = typeof(global::President.Models.MoveCoinToPvPAction)
			};
			typeTable[177] = new ClassInfo()
			{
				constructor = () => new global::President.Models.RandomMeteoriteAction(),
				listConstructor = (x) => new List<global::President.Models.RandomMeteoriteAction>(x),
				type = typeof(global::President.Models.RandomMeteoriteAction)
			};
			typeTable[178] = new ClassInfo()
			{
				constructor = () => new global::President.Models.SnatchBuildingActiveSkillAction(),
				listConstructor = (x) => new List<global::President.Models.SnatchBuildingActiveSkillAction>(x),
				type = typeof(global::President.Models.SnatchBuildingActiveSkillAction)
			};
			typeTable[179] = new ClassInfo()
			{
				constructor = () => new global::President.Models.StartGenerateAttackerActiveSkillAction(),
				listConstructor = (x) => new List<global::President.Models.StartGenerateAttackerActiveSkillAction>(x),
				type = typeof(global::President.Models.StartGenerateAttackerActiveSkillAction)
			};
		}

		/// <summary>
		/// Registers ids 180 through 199 in the same pattern, including the EventModel entry at 197
		/// and two of the types it can select.
		/// </summary>
		static void RegisterTypeTable9()
		{
			// Ids continue from 179 without a gap, so together the two methods fill one contiguous
			// range from 160 to 199.
			typeTable[180] = new ClassInfo()
			{
				constructor = () => new global::President.Models.TakeHappeningAction(),
				listConstructor = (x) => new List<global::President.Models.TakeHappeningAction>(x),
				type = typeof(global::President.Models.TakeHappeningAction)
			};
			typeTable[181] = new ClassInfo()
			{
				constructor = () => new global::President.Models.TakePvPEventSkillAction(),
				listConstructor = (x) => new List<global::President.Models.TakePvPEventSkillAction>(x),
				type = typeof(global::President.Models.TakePvPEventSkillAction)
			};
			typeTable[182] = new ClassInfo()
			{
				constructor = () => new global::President.Models.StorageBuildingAddByRangeAction(),
				listConstructor = (x) => new List<global::President.Models.StorageBuildingAddByRangeAction>(x),
				type = typeof(global::President.Models.StorageBuildingAddByRangeAction)
			};
			typeTable[183] = new ClassInfo()
			{
				constructor = () => new global::President.Models.StorageBuildingAddAction(),
				listConstructor = (x) => new List<global::President.Models.StorageBuildingAddAction>(x),
				type = typeof(global::President.Models.StorageBuildingAddAction)
			};
			// Unlike its neighbours, this type lives under President.Models.Actions.Storage. The
			// global:: prefix makes each name resolve from the root namespace, so the fully
			// written path picks the type, whatever names are in scope inside President.
			typeTable[184] = new ClassInfo()
			{
				constructor = () => new global::President.Models.Actions.Storage.StorageBuildingBuyWithGoldAction(),
				listConstructor = (x) => new List<global::President.Models.Actions.Storage.StorageBuildingBuyWithGoldAction>(x),
				type = typeof(global::President.Models.Actions.Storage.StorageBuildingBuyWithGoldAction)
			};
			typeTable[185] = new ClassInfo()
			{
				constructor = () => new global::President.Models.StorageBuildingConvertAction(),
				listConstructor = (x) => new List<global::President.Models.StorageBuildingConvertAction>(x),
				type = typeof(global::President.Models.StorageBuildingConvertAction)
			};
			typeTable[186] = new ClassInfo()
			{
				constructor = () => new global::President.Models.StorageBuildingRemoveAction(),
				listConstructor = (x) => new List<global::President.Models.StorageBuildingRemoveAction>(x),
				type = typeof(global::President.Models.StorageBuildingRemoveAction)
			};
			typeTable[187] = new ClassInfo()
			{
				constructor = () => new global::President.Models.StorageBuildingSellAction(),
				listConstructor = (x) => new List<global::President.Models.StorageBuildingSellAction>(x),
				type = typeof(global::President.Models.StorageBuildingSellAction)
			};
			typeTable[188] = new ClassInfo()
			{
				constructor = () => new global::President.Models.FinishInTeamAction(),
				listConstructor = (x) => new List<global::President.Models.FinishInTeamAction>(x),
				type = typeof(global::President.Models.FinishInTeamAction)
			};
			typeTable[189] = new ClassInfo()
			{
				constructor = () => new global::President.Models.ProgressInTeamAction(),
				listConstructor = (x) => new List<global::President.Models.ProgressInTeamAction>(x),
				type = typeof(global::President.Models.ProgressInTeamAction)
			};
			typeTable[190] = new ClassInfo()
			{
				constructor = () => new global::President.Models.CompleteSceneAction(),
				listConstructor = (x) => new List<global::President.Models.CompleteSceneAction>(x),
				type = typeof(global::President.Models.CompleteSceneAction)
			};
			typeTable[191] = new ClassInfo()
			{
				constructor = () => new global::President.Models.LevelUpAction(),
				listConstructor = (x) => new List<global::President.Models.LevelUpAction>(x),
				type = typeof(global::President.Models.LevelUpAction)
			};
			typeTable[192] = new ClassInfo()
			{
				constructor = () => new global::President.Models.ExecuteReservationAction(),
				listConstructor = (x) => new List<global::President.Models.ExecuteReservationAction>(x),
				type = typeof(global::President.Models.ExecuteReservationAction)
			};
			typeTable[193] = new ClassInfo()
			{
				constructor = () => new global::President.Models.SellItemAction(),
				listConstructor = (x) => new List<global::President.Models.SellItemAction>(x),
				type = typeof(global::President.Models.SellItemAction)
			};
			typeTable[194] = new ClassInfo()
			{
				constructor = () => new global::President.Models.TeamLevelUpAction(),
				listConstructor = (x) => new List<global::President.Models.TeamLevelUpAction>(x),
				type = typeof(global::President.Models.TeamLevelUpAction)
			};
			typeTable[195] = new ClassInfo()
			{
				constructor = () => new global::President.Models.VipLevelUpAction(),
				listConstructor = (x) => new List<global::President.Models.VipLevelUpAction>(x),
				type = typeof(global::President.Models.VipLevelUpAction)
			};
			// TournamentStatus comes from President.Models.Apis but is registered exactly like the
			// action models, with the same parameterless and list factories.
			typeTable[196] = new ClassInfo()
			{
				constructor = () => new global::President.Models.Apis.TournamentStatus(),
				listConstructor = (x) => new List<global::President.Models.Apis.TournamentStatus>(x),
				type = typeof(global::President.Models.Apis.TournamentStatus)
			};
			// SubClassInfo fills the same type, constructor and listConstructor members as a
			// ClassInfo and adds a discriminator. fieldName and fieldNameKey both name "type",
			// stringToTypeId maps a text value to a typeTable id, intToTypeId maps a numeric value
			// to one, and defaultTypeId holds 198. For example, "SHOP" or 2 yields 199, which the
			// next lines register as ShopEventModel, while "NOTIMPL" or 0 yields 198, the same as
			// the default. The numeric codes do not follow the string order: 1 means "CAPTURE" (id
			// 200) and 2 means "SHOP".
			typeTable[197] = new SubClassInfo()
			{
				type = typeof(global::President.Models.EventModel),
				constructor = () => new global::President.Models.EventModel(),
				listConstructor = (x) => new List<global::President.Models.EventModel>(x),
				fieldName = "type",
				fieldNameKey = new DicKey("type"),
				defaultTypeId = 198,
				stringToTypeId = new Dictionary<string, int>()
				{
					{"NOTIMPL", 198},
					{"SHOP", 199},
					{"CAPTURE", 200},
				},
				intToTypeId = new Dictionary<int, int>()
				{
					{0, 198},
					{2, 199},
					{1, 200},
				},
			};
			// Id 198 is the target of both "NOTIMPL" and the integer 0, and it is also the
			// EventModel entry's default id. Its slot is filled after slot 197 is written, which
			// works because 197 refers to it only by number, not by an object.
			typeTable[198] = new ClassInfo()
			{
				constructor = () => new global::President.Models.NotImplEventModel(),
				listConstructor = (x) => new List<global::President.Models.NotImplEventModel>(x),
				type = typeof(global::President.Models.NotImplEventModel)
			};
			// Id 199 is what both "SHOP" and the integer 2 select in the EventModel entry, so
			// changing this slot's type or number changes what those two values resolve to.
			typeTable[199] = new ClassInfo()
			{
				constructor = () => new global::President.Models.ShopEventModel(),
				listConstructor = (x) => new List<global::President.Models.ShopEventModel>(x),
				type = typeof(global::President.Models.ShopEventModel)
			};
		}
	}
}
