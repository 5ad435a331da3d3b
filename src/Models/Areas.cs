using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// The areas of the users of a login.
	/// </summary>
	public class Areas : CollectionManager<AreaModel>
	{
		/// <summary>
		/// The area the user is in: the one under the user's current area hash, else the user's area
		/// of the user's area id, else any area of the user; null when the user has none here.
		/// </summary>
		public AreaModel Get(UserModel user)
		{
			if (user == null) return null;
			return GetByHash(user.currentAreaHash)
				?? this.FirstOrDefault(x => x.userId == user.id && x.def != null && x.def.id == user.areaId)
				?? this.FirstOrDefault(x => x.userId == user.id);
		}

		public List<AreaModel> GetAll()
		{
			return m_items.ToList();
		}

		public override void Remove(AreaModel item)
		{
			if (item == null) return;
			base.Remove(item);
		}
	}
}
