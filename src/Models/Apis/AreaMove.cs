using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Moves the player to another area.
	/// </summary>
	[EntryPoint("/users/area-move")]
	public class AreaMove : Api<SuccessModel>
	{
		[PostParam("areaId")]
		protected int m_areaId;

		public AreaMove(int areaId)
		{
			m_areaId = areaId;
		}
	}
}
