namespace President.Models
{
	/// <summary>
	/// Extends the user's land for battle points instead of coins, from the past rectangle to the
	/// new one. The price is the land store's price for the land before the extension.
	/// </summary>
	[PresidentAction(ActionType.Area_extend)]
	[MultiPlayAction(true)]
	public class ExtendLandAction : ExtendLandByCoinAction
	{
		[SerializableField("point", "拡張に使用したバトルポイント")] protected int m_point;

		public ExtendLandAction()
		{
		}

		public ExtendLandAction(RectArea pastRect, RectArea rect)
			: base(pastRect, rect, 0)
		{
		}

		/// <summary>
		/// The price is read while the land still has its past size, and kept for the replay.
		/// </summary>
		public override bool PrepareImpl(UserModel user)
		{
			Lock(user);
			if (IsManageable(user))
			{
				m_point = (int)Defs.ConstantsDef.Instance.landDef.GetPrice(user).point;
				user.Pay(new PriceModel(0, 0, m_point));
			}
			return true;
		}

		/// <summary>
		/// The land takes the new rectangle; EXTEND carries only the cells that were added.
		/// </summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var pastRange = RectArea.FromMinMax(m_pastFromX, m_pastFromY, m_pastToX, m_pastToY);
			user.area.range = range;
			user.Emit(UserModel.EventType.EXTEND, range.Sub(pastRange));
			currentSession.SetDirty();
			return true;
		}
	}
}
