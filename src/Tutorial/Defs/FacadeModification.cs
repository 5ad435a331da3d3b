/*
 * Tutorial instructions that change the current user's resources and buildings through
 * facade.currentUser when Execute runs. They cover setting a displayed gold offset, granting a
 * price or an item, granting a store building's price, fast-forwarding population, and forcing a
 * building promotion. Each class is registered under a SubClass instruction type with a Describe
 * label. Its settings sit in SerializableField members, and Optional marks the ones that may be
 * left out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;


namespace President.Tutorial.Defs
{
    [Describe("システム/Goldを付与")]
    [SubClass(TutorialInstructionType.ADD_CRYSTAL)]
    public class CrystalAddInstruction : TutorialInstruction
    {
        [SerializableField("number")]
        private int m_crystal;

        public override void Execute(TutorialController controller)
        {
        }
    }

    [Describe("システム/Goldの見た目にオフセットをつける")]
    [SubClass(TutorialInstructionType.SET_GOLD_OFFSET)]
    public class SetGoldOffsetInstruction : TutorialInstruction
    {
        [SerializableField("number")]
        private int m_gold;
        [SerializableField("update")]
        private bool m_update;

        public override void Execute(TutorialController controller)
        {
            // goldOffset is set on every run. SetDirty is called only when update is true, so with
            // update false the offset is stored but the user is not marked dirty.
            facade.currentUser.goldOffset = m_gold;
            if ( m_update == true ) {
                facade.currentUser.SetDirty();
            }
        }
    }

    [SubClass(TutorialInstructionType.ADD_PRICE)]
    [Describe("システム/Priceを付与")]
    public class PriceAddInstruction : TutorialInstruction
    {
        [Optional]
        [SerializableField("gold")]
        private int m_gold;

        [Optional]
        [SerializableField("coin")]
        private int m_coin;

        [SerializableField("battlePoint"), Optional]
        private int m_battlePoint;

        /// <summary>
        /// A new PriceModel is built on each read, with arguments in the order coin, gold, battle
        /// point rather than declaration order. Optional fields left out stay 0, so gold=100 alone
        /// gives PriceModel(0, 100, 0).
        /// </summary>
        private PriceModel price { get{
            return new PriceModel(m_coin, m_gold, m_battlePoint);
        }}

        public override void Execute(TutorialController controller)
        {
            // The whole price goes to GetFee with 1.0f as the second argument.
            facade.currentUser.GetFee(price, 1.0f);
        }
    }

    [Describe("システム/アイテムを付与")]
    [SubClass(TutorialInstructionType.ADD_ITEM)]
    public class ItemAddInstruction : TutorialInstruction
    {
        [Optional]
        [SerializableField("itemId")]
        private int m_itemId;

        [SerializableField("itemCount"), Optional]
        private int m_itemCount;

        public override void Execute(TutorialController controller)
        {
            // The count is cast to uint for items.Add. If both Optional fields are left out, item
            // id 0 is looked up and a count of 0 is passed.
            facade.currentUser.items.Add(Def<ItemDef>.Get(m_itemId), (uint)m_itemCount);
        }
    }

    [SubClass(TutorialInstructionType.ADD_STORE_BUILDING_PRICE)]
    [Describe("システム/建物に応じたPriceを付与")]
    public class AddStorePriceInstruction : TutorialInstruction
    {
        [SerializableField("storeBuildingId")]
        private Def<StoreBuildingDef>.Ref m_building;

        public override void Execute(TutorialController controller)
        {
            // GetPrice receives the current user, so the amount granted for the same store
            // building depends on that user's state.
            facade.currentUser.GetFee(m_building.Value.GetPrice(facade.currentUser), 1.0f);
        }
    }

    [Describe("システム/人口を増加させる")]
    [SubClass(TutorialInstructionType.ADD_PEOPLE)]
    public class PopulationAddInstruction : TutorialInstruction
    {
        [SerializableField("speed")]
        private int m_speed;

        [SerializableField("stopTime")]
        private float m_stopTime;

        public override void Execute(TutorialController controller)
        {
            // The speed is applied first. Then the controller is handed the stop time and the
            // user's buildings to end the fast-forward later.
            facade.currentUser.fastForwardPeople(m_speed);
            controller.StopFastforward(m_stopTime, facade.currentUser.buildings);
        }
    }

    [Describe("システム/人口増加をやめる")]
    [SubClass(TutorialInstructionType.RESET_FASTFORWARD_PEOPLE)]
    public class ResetFistforwardPeopleInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            // A speed of 0.0f is what this instruction passes to stop the population fast-forward,
            // without waiting for the controller's stop time.
            facade.currentUser.fastForwardPeople(0.0f);
        }
    }

    [Describe("システム/強制的に昇格")]
    [SubClass(TutorialInstructionType.PROMOTE)]
    public class PromoteInstruction : TutorialInstruction
    {
        [SerializableField("matcher")]
        private BuildingMatcher m_matcher;

        public override void Execute(TutorialController controller)
        {
            // The promotion used is the first one listed for the first building the matcher picks.
            var before = m_matcher.First(facade.currentUser.buildings);
            var promotion = BuildingPromotionDef.GetPromotions(before).First();
            var context = new PromotionContext(promotion, before, new List<BuildingModel>(), false, true);

            // The promotion goes through the normal user-action path with PriceModel.Empty as the
            // price. The action is built for Session.current.user but executed against
            // facade.currentUser.
            var action = new StartPromotionBuildingAction(Session.current.user, PriceModel.Empty, context);
            UserActionExecutions.Execute(facade.currentUser, action);
        }
    }

    [Describe("システム/昇格・降格をロックする")]
    [SubClass(TutorialInstructionType.LOCK_PROMOTION)]
    public class LockPromotionInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
        }
    }

    [Describe("システム/昇格・降格をアンロックする")]
    [SubClass(TutorialInstructionType.UNLOCK_PROMOTION)]
    public class UnlockPromotionInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            Session.current.Purge();
        }
    }

}
