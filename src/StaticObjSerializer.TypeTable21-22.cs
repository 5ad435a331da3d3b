/*
 * Fills slots 420 to 459 of the static typeTable. Each slot pairs a numeric type id with a class,
 * a factory for one instance of it and a factory for a list of it. Most slots are plain ClassInfo
 * entries. Three SubClassInfo slots, for EventPanel, HappeningModel and InAppNotificationModel,
 * build nothing themselves; instead they name a field whose string or int value selects the id of
 * a concrete subtype, and they give a default id to fall back on.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;

namespace President {
    public partial class StaticObjSerializer {
        /// <summary>
        /// Fills ids 420 to 439. Each id gets a factory for one instance and a factory for a typed
        /// list. Ids 429 to 438 must stay free for the EventPanel subtypes referenced at 428.
        /// </summary>
        private static void RegisterTypeTable21()
        {
            // The list factory takes an int argument, which List<T>(int) treats as the initial
            // capacity, not as a count of items to create.
            typeTable[420] = new ClassInfo {
                constructor = () => new TeamLevelDef(),
                listConstructor = (x) => new List<TeamLevelDef>(x),
                type = typeof(TeamLevelDef),
            };

            // Like every plain slot, 421 needs ThemeDef to have a parameterless constructor that
            // this class can reach, because the factory calls new ThemeDef().
            typeTable[421] = new ClassInfo {
                constructor = () => new ThemeDef(),
                listConstructor = (x) => new List<ThemeDef>(x),
                type = typeof(ThemeDef),
            };

            // A TipDef made here keeps its default field values, because the factory sets nothing
            // on it.
            typeTable[422] = new ClassInfo {
                constructor = () => new TipDef(),
                listConstructor = (x) => new List<TipDef>(x),
                type = typeof(TipDef),
            };

            // VariationColor is registered the same way as the Def classes around it; the id
            // identifies it, not the name.
            typeTable[423] = new ClassInfo {
                constructor = () => new VariationColor(),
                listConstructor = (x) => new List<VariationColor>(x),
                type = typeof(VariationColor),
            };

            // The list factory returns a List<VipLevelDef>, so a list built from this slot holds
            // only VipLevelDef or its subclasses.
            typeTable[424] = new ClassInfo {
                constructor = () => new VipLevelDef(),
                listConstructor = (x) => new List<VipLevelDef>(x),
                type = typeof(VipLevelDef),
            };

            // VisitorDef here and VisitorPassportDef at 426 are separate slots, and neither
            // resolves to the other.
            typeTable[425] = new ClassInfo {
                constructor = () => new VisitorDef(),
                listConstructor = (x) => new List<VisitorDef>(x),
                type = typeof(VisitorDef),
            };

            typeTable[426] = new ClassInfo {
                constructor = () => new VisitorPassportDef(),
                listConstructor = (x) => new List<VisitorPassportDef>(x),
                type = typeof(VisitorPassportDef),
            };

            // DeliveryItemModel is the last plain slot before the EventPanel family, which takes
            // ids 428 to 438.
            typeTable[427] = new ClassInfo {
                constructor = () => new DeliveryItemModel(),
                listConstructor = (x) => new List<DeliveryItemModel>(x),
                type = typeof(DeliveryItemModel),
            };

            // Abstract base entry: the constructor returns null, so an EventPanel is never built
            // from this id directly. The concrete class is chosen from the "type" field and built
            // from its own entry. The listConstructor still creates List<EventPanel>, so a list
            // can hold mixed subtypes.
            typeTable[428] = new SubClassInfo {
                type = typeof(EventPanel),
                constructor = () => null,
                listConstructor = (x) => new List<EventPanel>(x),
                fieldName = "type",
                fieldNameKey = new DicKey("type"),
                defaultTypeId = 429,
                stringToTypeId = new Dictionary<string, int>() {
                    {"NONE",429},
                    {"COIN_HALF",430},
                    {"COIN_ZERO",431},
                    {"COIN_INCREASE",432},
                    {"COIN_DECREASE",433},
                    {"BUILDING_LEVEL_MAX",434},
                    {"BUILDING_LEVEL_ONE",435},
                    {"BUILDING_CHANGE_OWNER",436},
                    {"BUILDING_BOMB",437},
                    {"BUILDING_BOMB_SINGLE",438},
                },
                intToTypeId = new Dictionary<int, int>() {
                    {0,429},
                    {1,430},
                    {2,431},
                    {3,432},
                    {4,433},
                    {5,434},
                    {6,435},
                    {7,436},
                    {8,437},
                    {9,438},
                },
            };

            // Target of the EventPanel default and of "NONE"/0. Removing this entry would leave
            // the fallback id with no class to build.
            typeTable[429] = new ClassInfo {
                constructor = () => new NoneEventPanel(),
                listConstructor = (x) => new List<NoneEventPanel>(x),
                type = typeof(NoneEventPanel),
            };

            // This slot is chosen when EventPanel's type field is "COIN_HALF" or 1. Every int code
            // n in the EventPanel map points to 429 + n, so 1 gives 430.
            typeTable[430] = new ClassInfo {
                constructor = () => new CoinHalfEventPanel(),
                listConstructor = (x) => new List<CoinHalfEventPanel>(x),
                type = typeof(CoinHalfEventPanel),
            };

            // "COIN_ZERO" or 2 selects this slot, since 429 + 2 = 431.
            typeTable[431] = new ClassInfo {
                constructor = () => new CoinZeroEventPanel(),
                listConstructor = (x) => new List<CoinZeroEventPanel>(x),
                type = typeof(CoinZeroEventPanel),
            };

            // "COIN_INCREASE" or 3 selects this slot, since 429 + 3 = 432.
            typeTable[432] = new ClassInfo {
                constructor = () => new CoinIncreaseEventPanel(),
                listConstructor = (x) => new List<CoinIncreaseEventPanel>(x),
                type = typeof(CoinIncreaseEventPanel),
            };

            // "COIN_DECREASE" or 4 selects this slot, since 429 + 4 = 433.
            typeTable[433] = new ClassInfo {
                constructor = () => new CoinDecreaseEventPanel(),
                listConstructor = (x) => new List<CoinDecreaseEventPanel>(x),
                type = typeof(CoinDecreaseEventPanel),
            };

            // "BUILDING_LEVEL_MAX" or 5 selects this slot. The string map and the int map are
            // written out separately, so renumbering means editing both.
            typeTable[434] = new ClassInfo {
                constructor = () => new BuildingLevelMaxEventPanel(),
                listConstructor = (x) => new List<BuildingLevelMaxEventPanel>(x),
                type = typeof(BuildingLevelMaxEventPanel),
            };

            // "BUILDING_LEVEL_ONE" or 6 selects this slot.
            typeTable[435] = new ClassInfo {
                constructor = () => new BuildingLevelOneEventPanel(),
                listConstructor = (x) => new List<BuildingLevelOneEventPanel>(x),
                type = typeof(BuildingLevelOneEventPanel),
            };

            // "BUILDING_CHANGE_OWNER" or 7 selects this slot.
            typeTable[436] = new ClassInfo {
                constructor = () => new BuildingChangeOwnerEventPanel(),
                listConstructor = (x) => new List<BuildingChangeOwnerEventPanel>(x),
                type = typeof(BuildingChangeOwnerEventPanel),
            };

            // "BUILDING_BOMB" or 8 selects this slot. Dictionary keys match exactly, so
            // "BUILDING_BOMB_SINGLE" never lands here.
            typeTable[437] = new ClassInfo {
                constructor = () => new BuildingBombEventPanel(),
                listConstructor = (x) => new List<BuildingBombEventPanel>(x),
                type = typeof(BuildingBombEventPanel),
            };

            // "BUILDING_BOMB_SINGLE" or 9 selects this slot; 9 is the highest EventPanel code, and
            // 10 appears in neither map.
            typeTable[438] = new ClassInfo {
                constructor = () => new BuildingBombSingleEventPanel(),
                listConstructor = (x) => new List<BuildingBombSingleEventPanel>(x),
                type = typeof(BuildingBombSingleEventPanel),
            };

            // Unrelated to the EventPanel family; it only follows on in the id sequence.
            typeTable[439] = new ClassInfo {
                constructor = () => new ExpandableString(),
                listConstructor = (x) => new List<ExpandableString>(x),
                type = typeof(ExpandableString),
            };

        }
        /// <summary>
        /// Fills ids 440 to 459. Ids 443 to 445 and 447 to 450 are the concrete subtypes of the two
        /// SubClassInfo entries in this block, so renumbering must update their maps too.
        /// </summary>
        private static void RegisterTypeTable22()
        {
            // Fishings opens the 440 block as a plain class with no subtype lookup.
            typeTable[440] = new ClassInfo {
                constructor = () => new Fishings(),
                listConstructor = (x) => new List<Fishings>(x),
                type = typeof(Fishings),
            };

            // This sits just before the HappeningModel base at 442, whose subtypes take ids 443 to
            // 445.
            typeTable[441] = new ClassInfo {
                constructor = () => new GraphicsResourceRepresentation(),
                listConstructor = (x) => new List<GraphicsResourceRepresentation>(x),
                type = typeof(GraphicsResourceRepresentation),
            };

            // Same scheme as EventPanel, but the subtype comes from the "happeningType" field
            // rather than "type". The fieldName and the fieldNameKey string must match each other.
            typeTable[442] = new SubClassInfo {
                type = typeof(HappeningModel),
                constructor = () => null,
                listConstructor = (x) => new List<HappeningModel>(x),
                fieldName = "happeningType",
                fieldNameKey = new DicKey("happeningType"),
                defaultTypeId = 443,
                stringToTypeId = new Dictionary<string, int>() {
                    {"NONE",443},
                    {"BUILDING",444},
                    {"MOVABLE",445},
                },
                intToTypeId = new Dictionary<int, int>() {
                    {0,443},
                    {1,444},
                    {2,445},
                },
            };

            // Target of the HappeningModel default and of "NONE"/0.
            typeTable[443] = new ClassInfo {
                constructor = () => new NoneHappeningModel(),
                listConstructor = (x) => new List<NoneHappeningModel>(x),
                type = typeof(NoneHappeningModel),
            };

            // A happeningType of "BUILDING" or 1 resolves here. In this family, code n maps to 443
            // + n.
            typeTable[444] = new ClassInfo {
                constructor = () => new BuildingHappeningModel(),
                listConstructor = (x) => new List<BuildingHappeningModel>(x),
                type = typeof(BuildingHappeningModel),
            };

            // A happeningType of "MOVABLE" or 2 resolves here, since 443 + 2 = 445. The key says
            // MOVABLE while the class is MoveHappeningModel, so searching for the name will not
            // find this link.
            typeTable[445] = new ClassInfo {
                constructor = () => new MoveHappeningModel(),
                listConstructor = (x) => new List<MoveHappeningModel>(x),
                type = typeof(MoveHappeningModel),
            };

            // Abstract notification base, resolved through its "type" field. Unknown or missing
            // values fall back to 447 (NoneInAppNotificationModel).
            typeTable[446] = new SubClassInfo {
                type = typeof(InAppNotificationModel),
                constructor = () => null,
                listConstructor = (x) => new List<InAppNotificationModel>(x),
                fieldName = "type",
                fieldNameKey = new DicKey("type"),
                defaultTypeId = 447,
                stringToTypeId = new Dictionary<string, int>() {
                    {"NONE",447},
                    {"LOGIN",448},
                    {"VISIT",449},
                    {"HAPPENING",450},
                },
                intToTypeId = new Dictionary<int, int>() {
                    {0,447},
                    {1,448},
                    {2,449},
                    {3,450},
                },
            };

            // Target of the InAppNotificationModel default and of "NONE"/0.
            typeTable[447] = new ClassInfo {
                constructor = () => new NoneInAppNotificationModel(),
                listConstructor = (x) => new List<NoneInAppNotificationModel>(x),
                type = typeof(NoneInAppNotificationModel),
            };

            // A notification type of "LOGIN" or 1 resolves here. Notification codes map to 447 +
            // n.
            typeTable[448] = new ClassInfo {
                constructor = () => new LoginInAppNotificationModel(),
                listConstructor = (x) => new List<LoginInAppNotificationModel>(x),
                type = typeof(LoginInAppNotificationModel),
            };

            // A notification type of "VISIT" or 2 resolves here.
            typeTable[449] = new ClassInfo {
                constructor = () => new VisitInAppNotificationModel(),
                listConstructor = (x) => new List<VisitInAppNotificationModel>(x),
                type = typeof(VisitInAppNotificationModel),
            };

            // A notification type of "HAPPENING" or 3 resolves here; 3 is the highest notification
            // code. This notification class is not part of the HappeningModel family at 442.
            typeTable[450] = new ClassInfo {
                constructor = () => new HappeningInAppNotificationModel(),
                listConstructor = (x) => new List<HappeningInAppNotificationModel>(x),
                type = typeof(HappeningInAppNotificationModel),
            };

            // Plain entries resume here. Each id from 451 on builds its class directly, with no
            // subtype lookup.
            typeTable[451] = new ClassInfo {
                constructor = () => new InsufficientResources(),
                listConstructor = (x) => new List<InsufficientResources>(x),
                type = typeof(InsufficientResources),
            };

            // ItemModel is built directly from its own slot and is not reached through any of the
            // SubClassInfo maps above.
            typeTable[452] = new ClassInfo {
                constructor = () => new ItemModel(),
                listConstructor = (x) => new List<ItemModel>(x),
                type = typeof(ItemModel),
            };

            typeTable[453] = new ClassInfo {
                constructor = () => new ApplyItems(),
                listConstructor = (x) => new List<ApplyItems>(x),
                type = typeof(ApplyItems),
            };

            typeTable[454] = new ClassInfo {
                constructor = () => new AreaAbilities(),
                listConstructor = (x) => new List<AreaAbilities>(x),
                type = typeof(AreaAbilities),
            };

            // Areas and AreaAbilities at 454 are distinct slots, each with a list factory typed to
            // its own class.
            typeTable[455] = new ClassInfo {
                constructor = () => new Areas(),
                listConstructor = (x) => new List<Areas>(x),
                type = typeof(Areas),
            };

            typeTable[456] = new ClassInfo {
                constructor = () => new AttackerLevels(),
                listConstructor = (x) => new List<AttackerLevels>(x),
                type = typeof(AttackerLevels),
            };

            // Attackers and AttackerLevels at 456 are likewise separate ids with separate
            // factories.
            typeTable[457] = new ClassInfo {
                constructor = () => new Attackers(),
                listConstructor = (x) => new List<Attackers>(x),
                type = typeof(Attackers),
            };

            typeTable[458] = new ClassInfo {
                constructor = () => new BuildingAbilities(),
                listConstructor = (x) => new List<BuildingAbilities>(x),
                type = typeof(BuildingAbilities),
            };

            // Buildings closes the block at 459; writing another entry to one of these ids would
            // replace it.
            typeTable[459] = new ClassInfo {
                constructor = () => new Buildings(),
                listConstructor = (x) => new List<Buildings>(x),
                type = typeof(Buildings),
            };

        }
    }
}
