using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// The troubles under way in the city.
	/// </summary>
	public class Happenings : CollectionManager<HappeningModel>
	{
		/// <summary>
		/// The walking troubles by their user happening id.
		/// </summary>
		public Dictionary<int, MoveHappeningModel> moveHappenings
		{
			get
			{
				var result = new Dictionary<int, MoveHappeningModel>();
				foreach (var happening in this.OfType<MoveHappeningModel>())
				{
					result[happening.userHappeningId] = happening;
				}
				return result;
			}
		}
	}
}
