/*
 * Defines item view models that take their name and icon from an item definition. The subclasses
 * differ in where that definition and the count come from: a plain item model, a delivery
 * requirement checked against a user, or a stored item with click and use hooks.
 */
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    public abstract class ItemViewModel : ViewModel
    {
        protected ItemViewModel() : base() { }
        protected ItemViewModel(ViewModel model) : base(model) { }

        public virtual string name { get { return def.name; } }
        public virtual SpriteRepresentation image { get { return def.icon; } }
        /// <summary>
        /// Zero unless a subclass supplies a count.
        /// </summary>
        public virtual int num { get { return 0; } }
        public abstract ItemDef def { get; }
    }

    public class ItemModelViewModel : ItemViewModel
    {
        ItemModel m_model;

        public ItemModelViewModel(ItemModel model)
        {
            m_model = model;
        }

        public override ItemDef def { get { return m_model.item; } }
        public override int num { get { return m_model.count; } }
    }

    public class DeliveryItemViewModel : ItemViewModel
    {
        IHasMoney m_user;
        DeliveryItemModel m_model;

        public override ItemDef def { get { return m_model.item; } }

        public DeliveryItemViewModel(DeliveryItemModel model, IHasMoney user = null)
        {
            m_model = model;
            m_user = user;
        }

        public string require { get { return m_model.count.ToString(); } }

        public string count
        {
            get
            {
                // Looks up how many of the required item the user holds, showing "0" when there is
                // no entry.
                var st = m_user.items.Get(m_model.item);
                return st != null ? st.count.ToString() : "0";
            }
        }

        public bool isPayable
        {
            get
            {
                // False when no user was given.
                return m_user != null && m_user.IsPayable(m_model);
            }
        }
    }

    public class StorageItemViewModel : ItemViewModel
    {
        /// <summary>
        /// Starts as an empty delegate so invoking it needs no null check; OnUseItem has no
        /// default.
        /// </summary>
        public Command OnClickItem = () => { };
        public System.Action<ItemModel> OnUseItem;

        ItemModel m_item;

        public StorageItemViewModel(ViewModel vm, ItemModel item) : base(vm)
        {
            m_item = item;
        }

        public ItemModel item { get { return m_item; } }

        public override ItemDef def { get { return m_item.item; } }
        public override int num { get { return m_item.count; } }
    }
}
