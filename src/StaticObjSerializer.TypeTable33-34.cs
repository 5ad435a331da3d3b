/*
 * Fills slots 660 through 699 of the shared static typeTable. Each slot ties a numeric type id to
 * a CLR type, a parameterless factory and a factory for a typed List of that type. Most slots are
 * plain ClassInfo entries. Slots 666, 676 and 689 are SubClassInfo entries that also name a
 * discriminator field and map its string or integer values to other ids in the same table, so
 * those ids and the maps must be renumbered together. The two methods only assign slots and share
 * no state other than typeTable.
 */
using System.Collections.Generic;
#pragma warning disable 1591
namespace President
{
public partial class StaticObjSerializer
{
    /// <summary>
    /// Registers ids 660 to 679: five skill types, TranslateModel, the Trigger family at 666 to 672
    /// and the weak action family at 673 to 679. Each line assigns its slot by index, so a second
    /// call replaces these entries rather than adding more.
    /// </summary>
    private static void RegisterTypeTable33()
    {
        // Each ClassInfo pairs a constructor that returns a new empty instance with a
        // listConstructor that passes its argument straight to the List<T> constructor. The list's
        // element type is therefore the exact registered type, not a base type.
        typeTable[660] = new ClassInfo { constructor = () => { return new President.Models.Skills.SendPeopleDownPassiveSkill(); }, listConstructor = (x) => { return new List<President.Models.Skills.SendPeopleDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.SendPeopleDownPassiveSkill) };
        typeTable[661] = new ClassInfo { constructor = () => { return new President.Models.Skills.ShippingPassiveSkill(); }, listConstructor = (x) => { return new List<President.Models.Skills.ShippingPassiveSkill>(x); }, type = typeof(President.Models.Skills.ShippingPassiveSkill) };
        typeTable[662] = new ClassInfo { constructor = () => { return new President.Models.Skills.SnatchSkillParameterPassiveSkill(); }, listConstructor = (x) => { return new List<President.Models.Skills.SnatchSkillParameterPassiveSkill>(x); }, type = typeof(President.Models.Skills.SnatchSkillParameterPassiveSkill) };
        typeTable[663] = new ClassInfo { constructor = () => { return new President.Models.Skills.StayPeoplePassiveSkill(); }, listConstructor = (x) => { return new List<President.Models.Skills.StayPeoplePassiveSkill>(x); }, type = typeof(President.Models.Skills.StayPeoplePassiveSkill) };
        typeTable[664] = new ClassInfo { constructor = () => { return new President.Models.Skills.SupportHappeningParamPassiveSkill(); }, listConstructor = (x) => { return new List<President.Models.Skills.SupportHappeningParamPassiveSkill>(x); }, type = typeof(President.Models.Skills.SupportHappeningParamPassiveSkill) };
        typeTable[665] = new ClassInfo { constructor = () => { return new President.Models.TranslateModel(); }, listConstructor = (x) => { return new List<President.Models.TranslateModel>(x); }, type = typeof(President.Models.TranslateModel) };
        // The Trigger entry's own constructor returns null, so no Trigger comes from this slot
        // directly; the concrete type is keyed by the value of the field named "type". Both maps
        // lead to slots 667 to 672 below: "HAPPENING" or the integer 5 both give 670,
        // HappeningTrigger. The integer codes skip 3 and 4, so a code is a dictionary key and not
        // an offset from 667. defaultTypeId 667 matches the id given for "NONE" and 0.
        // fieldNameKey is built from the same string as fieldName and has to change with it.
        typeTable[666] = new SubClassInfo { type = typeof(President.Models.Trigger), constructor = () => { return null; }, listConstructor = (x) => { return new List<President.Models.Trigger>(x); }, fieldName = "type", fieldNameKey = new DicKey("type"), defaultTypeId = 667, stringToTypeId = new Dictionary<string, int>() { { "NONE", 667 }, { "SUPPORT", 668 }, { "PEOPLE", 669 }, { "HAPPENING", 670 }, { "SHORTAGE_ELECTRICITY", 671 }, { "SHORTAGE_WATER", 672 } }, intToTypeId = new Dictionary<int, int>() { { 0, 667 }, { 1, 668 }, { 2, 669 }, { 5, 670 }, { 6, 671 }, { 7, 672 } } };
        typeTable[667] = new ClassInfo { constructor = () => { return new President.Models.NoneTrigger(); }, listConstructor = (x) => { return new List<President.Models.NoneTrigger>(x); }, type = typeof(President.Models.NoneTrigger) };
        typeTable[668] = new ClassInfo { constructor = () => { return new President.Models.SupportTrigger(); }, listConstructor = (x) => { return new List<President.Models.SupportTrigger>(x); }, type = typeof(President.Models.SupportTrigger) };
        typeTable[669] = new ClassInfo { constructor = () => { return new President.Models.PeopleTrigger(); }, listConstructor = (x) => { return new List<President.Models.PeopleTrigger>(x); }, type = typeof(President.Models.PeopleTrigger) };
        typeTable[670] = new ClassInfo { constructor = () => { return new President.Models.HappeningTrigger(); }, listConstructor = (x) => { return new List<President.Models.HappeningTrigger>(x); }, type = typeof(President.Models.HappeningTrigger) };
        typeTable[671] = new ClassInfo { constructor = () => { return new President.Models.ShortageElectricityTrigger(); }, listConstructor = (x) => { return new List<President.Models.ShortageElectricityTrigger>(x); }, type = typeof(President.Models.ShortageElectricityTrigger) };
        typeTable[672] = new ClassInfo { constructor = () => { return new President.Models.ShortageWaterTrigger(); }, listConstructor = (x) => { return new List<President.Models.ShortageWaterTrigger>(x); }, type = typeof(President.Models.ShortageWaterTrigger) };
        // MarkerWeakAction has a null constructor like the Trigger base, but it is a plain
        // ClassInfo with no discriminator maps. This slot yields lists of that type but no
        // instance of it.
        typeTable[673] = new ClassInfo { constructor = () => { return null; }, listConstructor = (x) => { return new List<President.Models.MarkerWeakAction>(x); }, type = typeof(President.Models.MarkerWeakAction) };
        typeTable[674] = new ClassInfo { constructor = () => { return new President.Models.PlotMarkerWeakAction(); }, listConstructor = (x) => { return new List<President.Models.PlotMarkerWeakAction>(x); }, type = typeof(President.Models.PlotMarkerWeakAction) };
        typeTable[675] = new ClassInfo { constructor = () => { return new President.Models.RemoveMarkerWeakAction(); }, listConstructor = (x) => { return new List<President.Models.RemoveMarkerWeakAction>(x); }, type = typeof(President.Models.RemoveMarkerWeakAction) };
        // For PresidentWeakAction the discriminator field is "action". "PLOT_MARKER" or 1 gives
        // 674, "REMOVE_MARKER" or 2 gives 675, and "TAP" or 3 gives 679. "NONE", 0 and the default
        // all give 678. The targets are not in declaration order: 678 and 679 sit after 677, which
        // none of these maps names.
        typeTable[676] = new SubClassInfo { type = typeof(President.Models.PresidentWeakAction), constructor = () => { return null; }, listConstructor = (x) => { return new List<President.Models.PresidentWeakAction>(x); }, fieldName = "action", fieldNameKey = new DicKey("action"), defaultTypeId = 678, stringToTypeId = new Dictionary<string, int>() { { "PLOT_MARKER", 674 }, { "REMOVE_MARKER", 675 }, { "NONE", 678 }, { "TAP", 679 } }, intToTypeId = new Dictionary<int, int>() { { 1, 674 }, { 2, 675 }, { 0, 678 }, { 3, 679 } } };
        // Like 673, this slot's constructor returns null and it carries no maps.
        typeTable[677] = new ClassInfo { constructor = () => { return null; }, listConstructor = (x) => { return new List<President.Models.UserRelatedWeakAction>(x); }, type = typeof(President.Models.UserRelatedWeakAction) };
        typeTable[678] = new ClassInfo { constructor = () => { return new President.Models.NoneWeakAction(); }, listConstructor = (x) => { return new List<President.Models.NoneWeakAction>(x); }, type = typeof(President.Models.NoneWeakAction) };
        typeTable[679] = new ClassInfo { constructor = () => { return new President.Models.TapWeakAction(); }, listConstructor = (x) => { return new List<President.Models.TapWeakAction>(x); }, type = typeof(President.Models.TapWeakAction) };
    }

    /// <summary>
    /// Registers ids 680 to 699: the networking message family around the Msg entry at 689, then
    /// the first tutorial definition types from 697 on.
    /// </summary>
    private static void RegisterTypeTable34()
    {
        // The message types 680 to 696 are the targets of the Msg discriminator at 689, and their
        // slot numbers appear again in its maps, so moving any of them means editing both places.
        typeTable[680] = new ClassInfo { constructor = () => { return new President.Networking.ActionMsg(); }, listConstructor = (x) => { return new List<President.Networking.ActionMsg>(x); }, type = typeof(President.Networking.ActionMsg) };
        typeTable[681] = new ClassInfo { constructor = () => { return new President.Networking.ConnectionMsg(); }, listConstructor = (x) => { return new List<President.Networking.ConnectionMsg>(x); }, type = typeof(President.Networking.ConnectionMsg) };
        // JoinMsg's constructor returns null, and neither Msg map names 682, so only lists of this
        // type come from this slot.
        typeTable[682] = new ClassInfo { constructor = () => { return null; }, listConstructor = (x) => { return new List<President.Networking.JoinMsg>(x); }, type = typeof(President.Networking.JoinMsg) };
        typeTable[683] = new ClassInfo { constructor = () => { return new President.Networking.JoinMultiMsg(); }, listConstructor = (x) => { return new List<President.Networking.JoinMultiMsg>(x); }, type = typeof(President.Networking.JoinMultiMsg) };
        typeTable[684] = new ClassInfo { constructor = () => { return new President.Networking.JoinAttackMsg(); }, listConstructor = (x) => { return new List<President.Networking.JoinAttackMsg>(x); }, type = typeof(President.Networking.JoinAttackMsg) };
        typeTable[685] = new ClassInfo { constructor = () => { return new President.Networking.JoinSocialMsg(); }, listConstructor = (x) => { return new List<President.Networking.JoinSocialMsg>(x); }, type = typeof(President.Networking.JoinSocialMsg) };
        typeTable[686] = new ClassInfo { constructor = () => { return new President.Networking.LogMessagesMsg(); }, listConstructor = (x) => { return new List<President.Networking.LogMessagesMsg>(x); }, type = typeof(President.Networking.LogMessagesMsg) };
        typeTable[687] = new ClassInfo { constructor = () => { return new President.Networking.MatchingCompleteMsg(); }, listConstructor = (x) => { return new List<President.Networking.MatchingCompleteMsg>(x); }, type = typeof(President.Networking.MatchingCompleteMsg) };
        typeTable[688] = new ClassInfo { constructor = () => { return new President.Networking.MatchingRefreshMsg(); }, listConstructor = (x) => { return new List<President.Networking.MatchingRefreshMsg>(x); }, type = typeof(President.Networking.MatchingRefreshMsg) };
        // Unlike the other two SubClassInfo entries, Msg's own constructor returns a new Msg
        // rather than null. The discriminator field is "c", and both maps cover the same fifteen
        // target ids. For example, "REFRESH" or 5 gives 688, MatchingRefreshMsg, and "USER" or 15
        // gives 696, UserMsg. Integer codes run 0 to 16 without 2 and 3. "NONE", 0 and
        // defaultTypeId all point to 690, NoneMsg.
        typeTable[689] = new SubClassInfo { type = typeof(President.Networking.Msg), constructor = () => { return new President.Networking.Msg(); }, listConstructor = (x) => { return new List<President.Networking.Msg>(x); }, fieldName = "c", fieldNameKey = new DicKey("c"), defaultTypeId = 690, stringToTypeId = new Dictionary<string, int>() { { "ACTION", 680 }, { "CONNECTION", 681 }, { "MESSAGE_JOIN_MULTI", 683 }, { "MESSAGE_JOIN_ATTACK", 684 }, { "MESSAGE_JOIN_SOCIAL", 685 }, { "LOG_MESSAGES", 686 }, { "COMPLETE_MATCHING", 687 }, { "REFRESH", 688 }, { "NONE", 690 }, { "MULTI_LEAVE", 691 }, { "MULTI_ROOM", 692 }, { "REQUEST_MESSAGES", 693 }, { "SOCIAL_LEAVE", 694 }, { "SOCIAL_ROOM", 695 }, { "USER", 696 } }, intToTypeId = new Dictionary<int, int>() { { 4, 680 }, { 1, 681 }, { 14, 683 }, { 16, 684 }, { 13, 685 }, { 12, 686 }, { 6, 687 }, { 5, 688 }, { 0, 690 }, { 10, 691 }, { 8, 692 }, { 11, 693 }, { 9, 694 }, { 7, 695 }, { 15, 696 } } };
        // 690 is the id the Msg entry names for "NONE", for 0 and as its default. Moving NoneMsg
        // to another slot means editing all three values in that entry.
        typeTable[690] = new ClassInfo { constructor = () => { return new President.Networking.NoneMsg(); }, listConstructor = (x) => { return new List<President.Networking.NoneMsg>(x); }, type = typeof(President.Networking.NoneMsg) };
        typeTable[691] = new ClassInfo { constructor = () => { return new President.Networking.MultiLeaveRoomMsg(); }, listConstructor = (x) => { return new List<President.Networking.MultiLeaveRoomMsg>(x); }, type = typeof(President.Networking.MultiLeaveRoomMsg) };
        typeTable[692] = new ClassInfo { constructor = () => { return new President.Networking.MultiRoomMsg(); }, listConstructor = (x) => { return new List<President.Networking.MultiRoomMsg>(x); }, type = typeof(President.Networking.MultiRoomMsg) };
        typeTable[693] = new ClassInfo { constructor = () => { return new President.Networking.RequestMessagesMsg(); }, listConstructor = (x) => { return new List<President.Networking.RequestMessagesMsg>(x); }, type = typeof(President.Networking.RequestMessagesMsg) };
        typeTable[694] = new ClassInfo { constructor = () => { return new President.Networking.SocialLeaveRoomMsg(); }, listConstructor = (x) => { return new List<President.Networking.SocialLeaveRoomMsg>(x); }, type = typeof(President.Networking.SocialLeaveRoomMsg) };
        typeTable[695] = new ClassInfo { constructor = () => { return new President.Networking.SocialRoomMsg(); }, listConstructor = (x) => { return new List<President.Networking.SocialRoomMsg>(x); }, type = typeof(President.Networking.SocialRoomMsg) };
        typeTable[696] = new ClassInfo { constructor = () => { return new President.Networking.UserMsg(); }, listConstructor = (x) => { return new List<President.Networking.UserMsg>(x); }, type = typeof(President.Networking.UserMsg) };
        // From 697 the table moves to tutorial definitions. No discriminator map in this file
        // names these slots.
        typeTable[697] = new ClassInfo { constructor = () => { return new President.Tutorial.Defs.ActionSenderLocker(); }, listConstructor = (x) => { return new List<President.Tutorial.Defs.ActionSenderLocker>(x); }, type = typeof(President.Tutorial.Defs.ActionSenderLocker) };
        // ArrowInstruction, like the other null-constructor slots, gives no instance of its own.
        // ArrowOnUIInstruction at 699 is the one in this group that can be created from its slot.
        typeTable[698] = new ClassInfo { constructor = () => { return null; }, listConstructor = (x) => { return new List<President.Tutorial.Defs.ArrowInstruction>(x); }, type = typeof(President.Tutorial.Defs.ArrowInstruction) };
        typeTable[699] = new ClassInfo { constructor = () => { return new President.Tutorial.Defs.ArrowOnUIInstruction(); }, listConstructor = (x) => { return new List<President.Tutorial.Defs.ArrowOnUIInstruction>(x); }, type = typeof(President.Tutorial.Defs.ArrowOnUIInstruction) };
    }
}
}
