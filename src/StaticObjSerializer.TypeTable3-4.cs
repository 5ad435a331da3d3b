/*
 * Fills slots 60 through 99 of the shared static typeTable with ClassInfo records that tie each
 * numeric index to one model type from President.Models. Each record carries three values: a
 * parameterless factory that makes one instance, a factory that passes its argument unchanged to a
 * List<T> constructor of that same type, and the Type object itself. RegisterTypeTable3 writes
 * slots 60 to 79 and RegisterTypeTable4 writes 80 to 99, so the two can run in either order
 * without overwriting each other's entries. Three slots, 79, 89 and 90, register a constructor
 * that returns null instead of an instance.
 */
namespace President
{
	using President.Models;
	using System.Collections.Generic;

	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Only assigns into typeTable and never creates it, so typeTable must already exist and
		/// accept indices up to 79 before this runs. Calling it a second time just replaces the
		/// same twenty entries with fresh records of the same content.
		/// </summary>
		private static void RegisterTypeTable3()
		{
			// Slot 60 starts this method's contiguous run. The index number, not the order of
			// these statements, ties a type to its slot, so moving a block changes nothing but
			// renumbering one does.
			typeTable[60] = new ClassInfo
			{
				constructor = () => new AttackerLevelUpAction(),
				listConstructor = (x) => new List<AttackerLevelUpAction>(x),
				type = typeof(AttackerLevelUpAction)
			};
			// The listConstructor builds a List of exactly the registered type, so the list it
			// returns matches the type field of the same record. The argument x is handed
			// unchanged to the List<T> constructor.
			typeTable[61] = new ClassInfo
			{
				constructor = () => new FasterLevelUpBuildingWithTicketAction(),
				listConstructor = (x) => new List<FasterLevelUpBuildingWithTicketAction>(x),
				type = typeof(FasterLevelUpBuildingWithTicketAction)
			};
			typeTable[62] = new ClassInfo
			{
				constructor = () => new FasterPromotionWithTicketAction(),
				listConstructor = (x) => new List<FasterPromotionWithTicketAction>(x),
				type = typeof(FasterPromotionWithTicketAction)
			};
			// This constructor delegate allocates a new object on each call, so two requests for
			// slot 63 never share an instance.
			typeTable[63] = new ClassInfo
			{
				constructor = () => new FinishLevelUpBuildingAction(),
				listConstructor = (x) => new List<FinishLevelUpBuildingAction>(x),
				type = typeof(FinishLevelUpBuildingAction)
			};
			typeTable[64] = new ClassInfo
			{
				constructor = () => new FinishLevelUpBuildingWithGoldAction(),
				listConstructor = (x) => new List<FinishLevelUpBuildingWithGoldAction>(x),
				type = typeof(FinishLevelUpBuildingWithGoldAction)
			};
			typeTable[65] = new ClassInfo
			{
				constructor = () => new FinishPromotionBuildingAction(),
				listConstructor = (x) => new List<FinishPromotionBuildingAction>(x),
				type = typeof(FinishPromotionBuildingAction)
			};
			typeTable[66] = new ClassInfo
			{
				constructor = () => new FinishPromotionBuildingNowAction(),
				listConstructor = (x) => new List<FinishPromotionBuildingNowAction>(x),
				type = typeof(FinishPromotionBuildingNowAction)
			};
			typeTable[67] = new ClassInfo
			{
				constructor = () => new StartLevelUpBuildingAction(),
				listConstructor = (x) => new List<StartLevelUpBuildingAction>(x),
				type = typeof(StartLevelUpBuildingAction)
			};
			typeTable[68] = new ClassInfo
			{
				constructor = () => new StartLevelUpBuildingWithGoldAction(),
				listConstructor = (x) => new List<StartLevelUpBuildingWithGoldAction>(x),
				type = typeof(StartLevelUpBuildingWithGoldAction)
			};
			typeTable[69] = new ClassInfo
			{
				constructor = () => new StartPromotionBuildingAction(),
				listConstructor = (x) => new List<StartPromotionBuildingAction>(x),
				type = typeof(StartPromotionBuildingAction)
			};
			typeTable[70] = new ClassInfo
			{
				constructor = () => new StartPromotionBuildingWithGoldAction(),
				listConstructor = (x) => new List<StartPromotionBuildingWithGoldAction>(x),
				type = typeof(StartPromotionBuildingWithGoldAction)
			};
			// Slots in this method run in plain sequence with no gaps from 60 to 79. A new type
			// placed here would need an unused index, because assigning to a taken slot silently
			// replaces the earlier registration.
			typeTable[71] = new ClassInfo
			{
				constructor = () => new ReduceHappeningHPAction(),
				listConstructor = (x) => new List<ReduceHappeningHPAction>(x),
				type = typeof(ReduceHappeningHPAction)
			};
			typeTable[72] = new ClassInfo
			{
				constructor = () => new ReleaseBuildingAction(),
				listConstructor = (x) => new List<ReleaseBuildingAction>(x),
				type = typeof(ReleaseBuildingAction)
			};
			typeTable[73] = new ClassInfo
			{
				constructor = () => new ReleaseObjectAction(),
				listConstructor = (x) => new List<ReleaseObjectAction>(x),
				type = typeof(ReleaseObjectAction)
			};
			typeTable[74] = new ClassInfo
			{
				constructor = () => new ReleaseObjectWithGoldAction(),
				listConstructor = (x) => new List<ReleaseObjectWithGoldAction>(x),
				type = typeof(ReleaseObjectWithGoldAction)
			};
			typeTable[75] = new ClassInfo
			{
				constructor = () => new RepairBuildingAbilityAction(),
				listConstructor = (x) => new List<RepairBuildingAbilityAction>(x),
				type = typeof(RepairBuildingAbilityAction)
			};
			typeTable[76] = new ClassInfo
			{
				constructor = () => new RepairBuildingAbilityWithGoldAction(),
				listConstructor = (x) => new List<RepairBuildingAbilityWithGoldAction>(x),
				type = typeof(RepairBuildingAbilityWithGoldAction)
			};
			typeTable[77] = new ClassInfo
			{
				constructor = () => new StartBuildingAction(),
				listConstructor = (x) => new List<StartBuildingAction>(x),
				type = typeof(StartBuildingAction)
			};
			typeTable[78] = new ClassInfo
			{
				constructor = () => new StartBuildingWithGoldAction(),
				listConstructor = (x) => new List<StartBuildingWithGoldAction>(x),
				type = typeof(StartBuildingWithGoldAction)
			};
			// Slot 79 registers BuyoutAction with a constructor that returns null, so asking this
			// slot for an instance yields null. Its listConstructor and type are filled in as for
			// the other slots. Code that reads slot 79 must therefore be ready for a null
			// instance.
			typeTable[79] = new ClassInfo
			{
				constructor = () => null,
				listConstructor = (x) => new List<BuyoutAction>(x),
				type = typeof(BuyoutAction)
			};
		}

		/// <summary>
		/// Continues the numbering where RegisterTypeTable3 stops, writing slots 80 to 99. As with
		/// that method, typeTable must already exist and accept these indices.
		/// </summary>
		private static void RegisterTypeTable4()
		{
			typeTable[80] = new ClassInfo
			{
				constructor = () => new CancelBuyoutAction(),
				listConstructor = (x) => new List<CancelBuyoutAction>(x),
				type = typeof(CancelBuyoutAction)
			};
			typeTable[81] = new ClassInfo
			{
				constructor = () => new CancelBuyoutByUserAction(),
				listConstructor = (x) => new List<CancelBuyoutByUserAction>(x),
				type = typeof(CancelBuyoutByUserAction)
			};
			typeTable[82] = new ClassInfo
			{
				constructor = () => new FinishBoostBuyoutAction(),
				listConstructor = (x) => new List<FinishBoostBuyoutAction>(x),
				type = typeof(FinishBoostBuyoutAction)
			};
			typeTable[83] = new ClassInfo
			{
				constructor = () => new FinishBuyoutAction(),
				listConstructor = (x) => new List<FinishBuyoutAction>(x),
				type = typeof(FinishBuyoutAction)
			};
			typeTable[84] = new ClassInfo
			{
				constructor = () => new FinishBuyoutByUserAction(),
				listConstructor = (x) => new List<FinishBuyoutByUserAction>(x),
				type = typeof(FinishBuyoutByUserAction)
			};
			// The slot number alone identifies the type, so slot 85 always produces
			// OpposedBuyoutAction regardless of where this block sits in the method.
			typeTable[85] = new ClassInfo
			{
				constructor = () => new OpposedBuyoutAction(),
				listConstructor = (x) => new List<OpposedBuyoutAction>(x),
				type = typeof(OpposedBuyoutAction)
			};
			typeTable[86] = new ClassInfo
			{
				constructor = () => new RemoveBuyoutAction(),
				listConstructor = (x) => new List<RemoveBuyoutAction>(x),
				type = typeof(RemoveBuyoutAction)
			};
			typeTable[87] = new ClassInfo
			{
				constructor = () => new StartBuyoutByUserAction(),
				listConstructor = (x) => new List<StartBuyoutByUserAction>(x),
				type = typeof(StartBuyoutByUserAction)
			};
			// Slot 88 holds StartBuyoutAction after StartBuyoutByUserAction in slot 87. The
			// number, not name order, is what identifies each type, so swapping these two numbers
			// would swap which type each index produces.
			typeTable[88] = new ClassInfo
			{
				constructor = () => new StartBuyoutAction(),
				listConstructor = (x) => new List<StartBuyoutAction>(x),
				type = typeof(StartBuyoutAction)
			};
			// Slots 89 and 90 return null from their constructor, as slot 79 does. For these two
			// indices only listConstructor and type give something non-null.
			typeTable[89] = new ClassInfo
			{
				constructor = () => null,
				listConstructor = (x) => new List<BasicEventPanelAction>(x),
				type = typeof(BasicEventPanelAction)
			};
			typeTable[90] = new ClassInfo
			{
				constructor = () => null,
				listConstructor = (x) => new List<BuildingEventPanelAction>(x),
				type = typeof(BuildingEventPanelAction)
			};
			// From slot 91 to the end of this method, every constructor again builds a new
			// instance on each call.
			typeTable[91] = new ClassInfo
			{
				constructor = () => new EventPanelBombAction(),
				listConstructor = (x) => new List<EventPanelBombAction>(x),
				type = typeof(EventPanelBombAction)
			};
			typeTable[92] = new ClassInfo
			{
				constructor = () => new EventPanelBuildingChaneOwnerAction(),
				listConstructor = (x) => new List<EventPanelBuildingChaneOwnerAction>(x),
				type = typeof(EventPanelBuildingChaneOwnerAction)
			};
			typeTable[93] = new ClassInfo
			{
				constructor = () => new EventPanelBuildingLevelMaxAction(),
				listConstructor = (x) => new List<EventPanelBuildingLevelMaxAction>(x),
				type = typeof(EventPanelBuildingLevelMaxAction)
			};
			typeTable[94] = new ClassInfo
			{
				constructor = () => new EventPanelBuildingLevelOneAction(),
				listConstructor = (x) => new List<EventPanelBuildingLevelOneAction>(x),
				type = typeof(EventPanelBuildingLevelOneAction)
			};
			typeTable[95] = new ClassInfo
			{
				constructor = () => new EventPanelCoinDecreaseAction(),
				listConstructor = (x) => new List<EventPanelCoinDecreaseAction>(x),
				type = typeof(EventPanelCoinDecreaseAction)
			};
			typeTable[96] = new ClassInfo
			{
				constructor = () => new EventPanelCoinHalfAction(),
				listConstructor = (x) => new List<EventPanelCoinHalfAction>(x),
				type = typeof(EventPanelCoinHalfAction)
			};
			typeTable[97] = new ClassInfo
			{
				constructor = () => new EventPanelCoinIncreaseAction(),
				listConstructor = (x) => new List<EventPanelCoinIncreaseAction>(x),
				type = typeof(EventPanelCoinIncreaseAction)
			};
			typeTable[98] = new ClassInfo
			{
				constructor = () => new EventPanelCoinZeroAction(),
				listConstructor = (x) => new List<EventPanelCoinZeroAction>(x),
				type = typeof(EventPanelCoinZeroAction)
			};
			// Slot 99 is the last one written here. Unlike its neighbours, it registers a type
			// whose name has no Action suffix, but it is built and listed the same way.
			typeTable[99] = new ClassInfo
			{
				constructor = () => new EventPanelStart(),
				listConstructor = (x) => new List<EventPanelStart>(x),
				type = typeof(EventPanelStart)
			};
		}
	}
}
