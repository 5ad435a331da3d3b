/*
 * Holds view models for a lobby's users. Apply, ApplyUser and ApplyUsers all go through
 * ApplyUsers, which replaces the whole list and marks the view dirty.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
    public class LobbyViewModel : BasicViewModel
    {
        public event Command OnFriendList
        {
            add { this.m_onFriendList += value; }
            remove { this.m_onFriendList -= value; }
        }
		Command m_onFriendList = () => { };

		public List<UserViewModel> users {
			get;
			private set;
		}

		public void Apply(MultiAreaModel area) {
			ApplyUsers(area.users);
			SetDirty();
		}

		public void ApplyUsers(IEnumerable<UserModel> users) {
			this.users = users.Select(x => new UserViewModel(x)).ToList();
			SetDirty();
		}

		/// <summary>
		/// Replaces the list with this one user.
		/// </summary>
		public void ApplyUser(UserModel user)
		{
			var users = new List<UserModel>();
			users.Add(user);
			ApplyUsers(users);
		}
    }
}
