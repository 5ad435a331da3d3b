/*
 * Declares the multi-area requests for creating an area by area id, creating a user area, showing
 * and listing areas, and joining and leaving. Each constructor only stores the single id that
 * request carries; the show, index and leave requests take no parameters.
 */
using President.Networking;
using President.Models.Apis.Responses;

namespace President.Models.Apis
{
	[EntryPoint("/multi-areas/create")]
	public class CreateMultiArea : Api<MultiAreaModel>
	{
		public CreateMultiArea(int area) { m_area = area; }

		[PostParam("areaId")]
		protected int m_area;
	}

	[EntryPoint("/user-multi-areas/create")]
	public class CreateMultiAreaUser : Api<MultiAreaModel>
	{
		public CreateMultiAreaUser(int multiAreaId) { m_multiAreaId = multiAreaId; }

		[PostParam("multiAreaId")]
		protected int m_multiAreaId;
	}

	[EntryPoint("/multi-areas/show")]
	public class GetMultiArea : Api<MultiAreaModel>
	{
	}

	[EntryPoint("/multi-areas/index")]
	public class GetMultiAreaList : Api<MultiAreaListModel>
	{
	}

	[EntryPoint("/user-multi-areas/join")]
	public class JoinMultiArea : Api<LoginModel>
	{
		public JoinMultiArea(int multiAreaId) { m_multiAreaId = multiAreaId; }

		[PostParam("multiAreaId")]
		protected int m_multiAreaId;
	}

	[EntryPoint("/user-multi-areas/leave")]
	public class LeaveMultiArea : Api<LeaveUserModel>
	{

	}
	/// <summary>
	/// Response shape of the leave request, which carries a single user.
	/// </summary>
	public class LeaveUserModel
	{
		public UserModel user;
	}
}
