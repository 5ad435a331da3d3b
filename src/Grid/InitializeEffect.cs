using System.Linq;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>Where the camera looks when a city is first shown.</summary>
	public static class InitializeEffect
	{
		/// <summary>The middle of the player's land, in world space.</summary>
		public static Vector3 GetCameraPosition(UserModel user)
		{
			if (user == null || user.area == null) return GridFacade.GridToWorld(Vector3.zero);
			var range = user.area.range;
			var center = new Vector2((range.x + range.maxX - 1) * 0.5f, (range.y + range.maxY - 1) * 0.5f);
			return GridFacade.GridToWorld(center);
		}
	}
}
