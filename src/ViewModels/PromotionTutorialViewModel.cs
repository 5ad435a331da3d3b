/*
 * Feeds the promotion tutorial with the signed-in user's passport and name and the name of the
 * rating definition stored under key 1.
 */
using Message;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
		public class PromotionTutorialViewModel : ViewModel
		{
				public Command OnOk;

				public PassportModel currentUser { get { return Session.current.user.passport; } }

				public string currentUserName { get { return Session.current.user.name; } }

				public string ratingName { get { return Def<RatingDef>.Get(1).name; } }
		}
}
