/*
 * Fills forty consecutive slots of the shared static typeTable, ids 620 through 659, with
 * ClassInfo records for skill model types, so that an integer id can be turned into a new
 * instance, a typed List or a System.Type. Each record pairs a parameterless factory with a list
 * factory that passes its argument straight to the List<T> constructor, plus the matching typeof
 * result. The work is split into two static registration methods of twenty entries each. Neither
 * method reads the table, so they can run in either order, but both must have run before any of
 * these ids is looked up. Eight of the ids register a factory that returns null instead of an
 * object.
 */
using System.Collections.Generic;

namespace President
{
    public partial class StaticObjSerializer
    {
		/// <summary>
		/// Registers ids 620 to 639. The method number times twenty gives the first id (31 × 20 =
		/// 620), and the last id is 620 + 19 = 639. Each line writes one slot through the indexer,
		/// so calling the method again writes equivalent records into the same twenty slots.
		/// </summary>
		private static void RegisterTypeTable31()
		{
			// None of these lambdas captures any state, so each ClassInfo stands alone. The
			// constructor lambda runs new on every call, which gives each caller a fresh object
			// rather than a shared one.
			typeTable[620] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.Passive.HappeningPreventionPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.Passive.HappeningPreventionPassiveSkill>(x); }, type = typeof(President.Models.Skills.Passive.HappeningPreventionPassiveSkill)};
			// The factory for id 621 returns null, so asking this entry for an instance yields no
			// object, while its listConstructor and type still work. The same shape recurs at 624,
			// 632, 637, 642, 643, 648 and 656. In each case the null entry is followed by entries
			// whose type names extend its own.
			typeTable[621] = new ClassInfo{constructor = ()=>{ return null; }, listConstructor = (x)=>{ return new List<President.Models.Skills.ImpactareaPeoplePassiveSkill>(x); }, type = typeof(President.Models.Skills.ImpactareaPeoplePassiveSkill)};
			// Ids 622 and 623 form the CountUp and CountDown pair after the null People entry at
			// 621. The Space entries repeat this at 625 and 626, after their own null entry at
			// 624.
			typeTable[622] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.ImpactareaPeopleCountUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.ImpactareaPeopleCountUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.ImpactareaPeopleCountUpPassiveSkill)};
			typeTable[623] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.ImpactareaPeopleCountDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.ImpactareaPeopleCountDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.ImpactareaPeopleCountDownPassiveSkill)};
			// Id 624 is the Space counterpart of 621. Its five concrete variants, at 625 through
			// 630, are registered before the table moves on to the Passive sub-namespace at 631.
			typeTable[624] = new ClassInfo{constructor = ()=>{ return null; }, listConstructor = (x)=>{ return new List<President.Models.Skills.ImpactareaSpacePassiveSkill>(x); }, type = typeof(President.Models.Skills.ImpactareaSpacePassiveSkill)};
			typeTable[625] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.ImpactareaSpaceCountUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.ImpactareaSpaceCountUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.ImpactareaSpaceCountUpPassiveSkill)};
			typeTable[626] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.ImpactareaSpaceCountDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.ImpactareaSpaceCountDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.ImpactareaSpaceCountDownPassiveSkill)};
			// The type on each line is named three times: in new, in List<T> and in typeof, all
			// bound at compile time. Renaming or moving a model type means editing all three
			// places on its line, or the build fails.
			typeTable[627] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.ImpactareaSpacePersentUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.ImpactareaSpacePersentUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.ImpactareaSpacePersentUpPassiveSkill)};
			typeTable[628] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.ImpactareaSpacePersentDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.ImpactareaSpacePersentDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.ImpactareaSpacePersentDownPassiveSkill)};
			typeTable[629] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.ImpactareaSpaceUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.ImpactareaSpaceUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.ImpactareaSpaceUpPassiveSkill)};
			typeTable[630] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.ImpactareaSpaceDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.ImpactareaSpaceDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.ImpactareaSpaceDownPassiveSkill)};
			// Id 631, like 620, comes from the Passive sub-namespace, while the rest of this
			// method uses President.Models.Skills directly. Full qualification lets both groups
			// resolve without extra using directives.
			typeTable[631] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.Passive.MarketPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.Passive.MarketPassiveSkill>(x); }, type = typeof(President.Models.Skills.Passive.MarketPassiveSkill)};
			// Id 632 opens the Coin group of five: a null base entry, then Up, Down, PercentUp and
			// PercentDown at 633 to 636.
			typeTable[632] = new ClassInfo{constructor = ()=>{ return null; }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeCoinPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeCoinPassiveSkill)};
			typeTable[633] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeCoinUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeCoinUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeCoinUpPassiveSkill)};
			typeTable[634] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeCoinDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeCoinDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeCoinDownPassiveSkill)};
			typeTable[635] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeCoinPercentUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeCoinPercentUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeCoinPercentUpPassiveSkill)};
			typeTable[636] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeCoinPercentDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeCoinPercentDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeCoinPercentDownPassiveSkill)};
			// The Item group starts at 637 but straddles the method boundary. Its base and its Up
			// and Down entries are written here, and its PercentUp and PercentDown entries are
			// written at 640 and 641 in RegisterTypeTable32. Both methods must therefore run
			// before the group is complete.
			typeTable[637] = new ClassInfo{constructor = ()=>{ return null; }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeItemPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeItemPassiveSkill)};
			typeTable[638] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeItemUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeItemUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeItemUpPassiveSkill)};
			typeTable[639] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeItemDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeItemDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeItemDownPassiveSkill)};
		}

		/// <summary>
		/// Registers ids 640 to 659, starting where RegisterTypeTable31 stopped (32 × 20 = 640).
		/// Together the two methods cover 620 to 659 with no gap and no overlap.
		/// </summary>
		private static void RegisterTypeTable32()
		{
			// These two ids finish the Item group begun at 637. Moving either line into another
			// method would change only when the slot is filled, not its id.
			typeTable[640] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeItemPercentUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeItemPercentUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeItemPercentUpPassiveSkill)};
			typeTable[641] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeItemPercentDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeItemPercentDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeItemPercentDownPassiveSkill)};
			// Ids 642 and 643 are consecutive null-factory entries. A lookup of either id still
			// returns a usable listConstructor and type, so a List of the base type can be built
			// even though no base instance can be.
			typeTable[642] = new ClassInfo{constructor = ()=>{ return null; }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypePassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypePassiveSkill)};
			// The Water group follows the same five-slot layout as Coin: a null base at 643, then
			// Up 644, Down 645, PercentUp 646 and PercentDown 647.
			typeTable[643] = new ClassInfo{constructor = ()=>{ return null; }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeWaterPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeWaterPassiveSkill)};
			typeTable[644] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeWaterUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeWaterUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeWaterUpPassiveSkill)};
			typeTable[645] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeWaterDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeWaterDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeWaterDownPassiveSkill)};
			typeTable[646] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeWaterPercentUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeWaterPercentUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeWaterPercentUpPassiveSkill)};
			typeTable[647] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeWaterPercentDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeWaterPercentDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeWaterPercentDownPassiveSkill)};
			// Electricity repeats the layout again at 648 to 652. The starts of the Coin, Item,
			// Water and Electricity groups differ by five (632, 637, 643, 648), except for the
			// extra PlaceFieldType entry at 642, which shifts Water and Electricity by one.
			typeTable[648] = new ClassInfo{constructor = ()=>{ return null; }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeElectricityPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeElectricityPassiveSkill)};
			typeTable[649] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeElectricityUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeElectricityUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeElectricityUpPassiveSkill)};
			typeTable[650] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeElectricityDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeElectricityDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeElectricityDownPassiveSkill)};
			typeTable[651] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeElectricityPercentUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeElectricityPercentUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeElectricityPercentUpPassiveSkill)};
			typeTable[652] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlaceFieldTypeElectricityPercentDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlaceFieldTypeElectricityPercentDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlaceFieldTypeElectricityPercentDownPassiveSkill)};
			// Ids 653, 654 and 655 each register a concrete type with a working factory and no
			// null base entry ahead of them.
			typeTable[653] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.PlantItemPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.PlantItemPassiveSkill>(x); }, type = typeof(President.Models.Skills.PlantItemPassiveSkill)};
			typeTable[654] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.CreateSaboteurPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.CreateSaboteurPassiveSkill>(x); }, type = typeof(President.Models.Skills.CreateSaboteurPassiveSkill)};
			typeTable[655] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.ReleaseActiveSkillPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.ReleaseActiveSkillPassiveSkill>(x); }, type = typeof(President.Models.Skills.ReleaseActiveSkillPassiveSkill)};
			// Id 656 has a null factory, like the other base entries. The SendPeople variants
			// follow at 657, 658 and 659.
			typeTable[656] = new ClassInfo{constructor = ()=>{ return null; }, listConstructor = (x)=>{ return new List<President.Models.Skills.SendPeoplePassiveSkill>(x); }, type = typeof(President.Models.Skills.SendPeoplePassiveSkill)};
			typeTable[657] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.SendPeoplePersentUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.SendPeoplePersentUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.SendPeoplePersentUpPassiveSkill)};
			typeTable[658] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.SendPeoplePersentDownPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.SendPeoplePersentDownPassiveSkill>(x); }, type = typeof(President.Models.Skills.SendPeoplePersentDownPassiveSkill)};
			// 659 is the highest id this file writes, and it completes the twentieth slot of
			// RegisterTypeTable32.
			typeTable[659] = new ClassInfo{constructor = ()=>{ return new President.Models.Skills.SendPeopleUpPassiveSkill(); }, listConstructor = (x)=>{ return new List<President.Models.Skills.SendPeopleUpPassiveSkill>(x); }, type = typeof(President.Models.Skills.SendPeopleUpPassiveSkill)};
		}
	}
}
