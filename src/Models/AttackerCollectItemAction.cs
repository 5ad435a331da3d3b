namespace President.Models
{
    using System;
    using System.Linq;
    using Defs;

    [PresidentAction(ActionType.Attacker_collectItem, "自動生産アイテムを回収")]
    public class AttackerCollectItemAction : AttackerAction
    {
        [SerializableField("itemId")]
        protected Def<ItemDef>.Ref m_item;

        [SerializableField("count")]
        protected int m_count;

        [SerializableField("collectedAt")]
        protected DateTime m_collectedAt;

        private int m_damage;

        public AttackerCollectItemAction()
        {
        }

        public AttackerCollectItemAction(AttackerModel attacker, BuildingModel building, DateTime collectedAt, int damage)
            : base(attacker, building)
        {
            m_collectedAt = collectedAt;
            m_damage = damage;
        }

        public override bool PrepareImpl(UserModel user)
        {
            var building = GetValue(user.buildings);

            if (building != null)
            {
                var generateItem = building.GetGenerateItem();
                m_item = generateItem.item.Reference;

                // Example: with a generated count of 10, a building at 100 of 100 hp and 35
                // damage, before = 10 and after = 10*65/100 = 6, so 4 items are collected.
                var before = (int)(generateItem.count * building.hp / building.buildingParam.hp);
                var after = (int)(generateItem.count * Math.Max(building.hp - m_damage, 0) / building.buildingParam.hp);
                // Max with zero keeps the count from going negative, even when the hit does more
                // damage than the remaining hp.
                m_count = Mathi.Max(before - after, 0);
            }

            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            if (m_count > 0)
            {
                var attacker = m_attacker.GetValue(user.session.attackers);
                var building = GetValue(user.buildings);
                if (attacker == null || building == null)
                {
                    return false;
                }

                // m_count is positive on this path, so the uint cast keeps its value.
                user.items.TryAdd(m_item.Value, (uint) m_count);
                user.SetDirty();
                attacker.Emit(new AttackerModel.Event(AttackerModel.EventType.ATTACK, attacker, new[] {building}));
            }
            return true;
        }
    }

    static class AttackerCollectItemActionExtensions
    {
        public static AttackerCollectItemAction AttackerCollectItem(this IHasUserExecutor user, AttackerModel attacker, BuildingModel building, DateTime collectedAt, int damage)
        {
            var action = new AttackerCollectItemAction(attacker, building, collectedAt, damage);
            return user.Execute(action);
        }
    }
}
