using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// The friend list: follows, followers and the users found by an invite-code search. Each row
	/// sends its follow, gift, visit and block taps back here.
	/// </summary>
	public class FriendListViewModel : FriendViewModel
	{
		FriendUserModel m_model;

		/// <summary>
		/// The code typed in the search box, ten digits.
		/// </summary>
		public string searchText = string.Empty;

		/// <summary>
		/// Raised by the search button; the state opens the code entry panel.
		/// </summary>
		public Command OnInviteCode = () => { };

		public FriendListViewModel(FriendUserModel model)
		{
			searchResults = new List<UserViewModel>();
			SetModel(model);
		}

		public List<UserViewModel> follows { get; private set; }
		public List<UserViewModel> followers { get; private set; }
		public List<UserViewModel> searchResults { get; private set; }

		public int followCount { get { return m_model.followCount; } }
		public int followerCount { get { return m_model.followerCount; } }

		/// <summary>
		/// More rows are on the server than are loaded.
		/// </summary>
		public bool hasMoreFollows { get { return m_model.follows.Count < m_model.followCount; } }
		public bool hasMoreFollowers { get { return m_model.followers.Count < m_model.followerCount; } }

		void SetModel(FriendUserModel model)
		{
			if (m_model != null) m_model.OnEvent -= Rebuild;
			m_model = model;
			m_model.OnEvent += Rebuild;
			Rebuild();
		}

		void Rebuild()
		{
			isLoading = false;
			follows = CreateRows(m_model.follows);
			followers = CreateRows(m_model.followers);
			SetDirty();
		}

		List<UserViewModel> CreateRows(IEnumerable<UserRelationshipModel> users)
		{
			return users.Select((u, i) => new UserViewModel(u, i) { parent = this }).ToList();
		}

		protected override void UpdateFollow(FriendUserModel model)
		{
			SetModel(model);
		}

		protected override void RemoveUser(UserViewModel model)
		{
			follows.RemoveAll(u => u.userId == model.userId);
			followers.RemoveAll(u => u.userId == model.userId);
			searchResults.RemoveAll(u => u.userId == model.userId);
			SetDirty();
		}

		void OnLoadFollows()
		{
			isLoading = true;
			m_model.AddLoadFollows();
		}

		void OnLoadFollowers()
		{
			isLoading = true;
			m_model.AddLoadFollowers();
		}

		/// <summary>
		/// Looks up the user whose invite code is in searchText.
		/// </summary>
		public void Search()
		{
			if (string.IsNullOrEmpty(searchText)) return;

			isLoading = true;
			UserMinListModel.SearchFromCode(searchText, (error, result) => {
				isLoading = false;
				// A code that matches nobody comes back as an error and is shown as it is.
				if (error.hasError) {
					GameUI.Instance.ShowAlertDialog(error.message, () => { });
					return;
				}
				searchResults = CreateRows(result.users);
				SetDirty();
			});
		}

		public override void Dispose()
		{
			m_model.OnEvent -= Rebuild;
			base.Dispose();
		}
	}
}
