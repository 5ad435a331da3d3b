using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Opens a neighbouring area of the map to the user for the area's battle points. Only the
	/// price is settled here; the land of the area comes with the login of that area.
	/// </summary>
	[PresidentAction(ActionType.Area_release)]
	[MultiPlayAction(true)]
	public class AreaReleaseAction : PresidentAction
	{
		[SerializableField("areaId")]
		protected Def<AreaDef>.Ref m_area;

		[SerializableField("point", "解放に使用したバトルポイント")]
		protected int m_point;

		public AreaReleaseAction()
		{
		}

		public AreaReleaseAction(AreaDef area)
		{
			m_area = area.Reference;
			m_point = area.point;
		}

		public AreaDef area
		{
			get { return m_area.Value; }
		}

		public override bool PrepareImpl(UserModel user)
		{
			Lock(user);
			if(IsManageable(user))
				user.Pay(new PriceModel(0, 0, m_point));
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			user.SetDirty();
			return true;
		}
	}

	internal static class AreaReleaseActionExtensions
	{
		public static AreaReleaseAction AreaRelease(this IHasUserExecutor user, AreaDef area)
		{
			return user.Execute(new AreaReleaseAction(area));
		}
	}
}
