/*
 * Holds a view model for each item a user stores and rebuilds the whole list whenever the user's
 * item collection raises any event. The constructor adds that event handler and Dispose removes
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
    public class ItemListViewModel : ViewModel, IHasChildren
    {
        UserModel m_user;
        public List<ItemViewModel> m_items { get; private set; }

        #region override

        /// <summary>
        /// Returns the instance itself, so a binding to items reaches GetChildren.
        /// </summary>
        public ItemListViewModel items { get { return this; } }

        public IEnumerable<ViewModel> GetChildren()
        {
            return m_items.Cast<ViewModel>();
        }

        public override void Dispose()
        {
            if (m_user.items != null) {
                m_user.items.OnEvent -= HandleEvent;
            }
        }
        #endregion

        public ItemListViewModel() { }

        public ItemListViewModel(UserModel user) : this(null, user) { }

        public ItemListViewModel(ViewModel parent, UserModel user) : base(parent)
        {
            m_user = user;
            // If the user has no item collection, nothing is subscribed and m_items stays null.
            if (m_user.items != null) {
                m_user.items.OnEvent += HandleEvent;

                m_items = m_user.items.GetAll().Select(x => (ItemViewModel)new StorageItemViewModel(this, x)).ToList();
            }
        }

        void HandleEvent(Items.Event evt)
        {
            m_items = m_user.items.GetAll().Select(x => (ItemViewModel)new StorageItemViewModel(this, x)).ToList();
            SetDirty();
        }
    }
}
