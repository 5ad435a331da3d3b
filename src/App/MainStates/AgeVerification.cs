using System;
using President.Models;

namespace President.App.MainStates
{
	/// <summary>
	/// What the game knows of the player's age, from the birthday the player registered. Purchases
	/// ask for the birthday first when none is registered.
	/// </summary>
	public class AgeVerification
	{
		/// <summary>
		/// A birthday is registered.
		/// </summary>
		public bool isVerified { get; private set; }

		/// <summary>
		/// Whole years; 0 until verified.
		/// </summary>
		public int age { get; private set; }

		/// <summary>
		/// Reads the birthday again, e.g. when the player is back in the city.
		/// </summary>
		public void Refrash()
		{
			var user = Session.current != null ? Session.current.user : null;
			isVerified = user != null && user.birth != null && user.birth.isSetBirthday;
			if (!isVerified) {
				age = 0;
				return;
			}

			var birthday = user.birth.birthday;
			var now = TimeProvider.time;
			var years = now.Year - birthday.Year;
			if (now.Month < birthday.Month || (now.Month == birthday.Month && now.Day < birthday.Day)) years--;
			age = Math.Max(0, years);
		}
	}
}
