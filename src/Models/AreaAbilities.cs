using System.Linq;

namespace President.Models
{
	/// <summary>
	/// The area abilities of a session.
	/// </summary>
	public class AreaAbilities : CollectionManager<AreaAbilityModel>
	{
		/// <summary>
		/// The factor the user's moving price is multiplied by now: the product of the rates of the
		/// user's running move-price abilities; 1 when there is none.
		/// </summary>
		public float GetMovePriceChangeRate(UserModel user)
		{
			var now = TimeProvider.time;
			float rate = 1.0f;
			foreach (var ability in this.OfType<MovePriceChangeAbilityModel>())
			{
				if (ability.IsActive(now) && ability.user != null && ability.user.IsSameUser(user))
				{
					rate *= ability.rate;
				}
			}
			return rate;
		}
	}
}
