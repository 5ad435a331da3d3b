/*
 * Cancels a pending buyout. The action keeps a reference to a buyout record and to the two
 * buildings it links, a branch and a target, and stores their versions when it is constructed.
 * CancelBuyoutAction resolves the record through GetBuyout, removes it from the session's buyouts
 * and undoes the buyout on the target building. Finish then restores the two buildings' versions.
 * CancelBuyoutByUserAction behaves the same and differs only in its action type.
 */
using System;


namespace President.Models
{
	[DoubleVersionAction.Target("支社", "対象建物")]
	public abstract class BuyoutAction : DoubleVersionAction<BuildingModel, BuildingModel>
	{
		/// <summary>
		/// Only this reference is serialized. m_branch and m_target stay unset on a
		/// default-constructed instance until GetBuyout fills them.
		/// </summary>
		[SerializableField("buyoutHash", "買収")]
		protected CollectionManager<BuyoutBuildingModel>.Ref m_buyout;
		protected BuildingModel m_branch;
		protected BuildingModel m_target;

		public BuyoutAction() : base() {}
		public BuyoutAction(Buildings buildings, BuyoutBuildingModel model)
		{
			this.StoreAndUpdateVersion(model.GetBranch(buildings), model.targetHash.GetValue(buildings));
			m_buyout = new CollectionManager<BuyoutBuildingModel>.Ref(model);
		}

		protected BuyoutBuildingModel GetBuyout(Buildings buildings, Buyouts buyouts)
		{
			try
			{
				// Any failure while resolving the record or its buildings is reported to
				// ExceptionDebugger and becomes a null return, which ExecuteImpl turns into false.
				BuyoutBuildingModel model = m_buyout.GetValue(buyouts);
				m_target = model.targetHash.GetValue(buildings);
				m_branch = model.GetBranch(buildings);
				return model;
			}
			catch(Exception ex)
			{
				ExceptionDebugger.DetectUnsupportedException(ex);
				return null;
			}
		}

		public override bool Finish(UserModel context)
		{
			TryRestoreVersion(context, m_branch, m_target);
			return base.Finish(context);
		}

		public void RestoreVersion()
		{
			this.RestoreVersion(m_branch, m_target);
		}
	}

	/// <summary>
	/// 買収を取り消す。
	/// </summary>
	[PresidentAction(ActionType.Buyout_cancel)]
	[MultiPlayAction(false)]
	public class CancelBuyoutAction : BuyoutAction
	{
		[SerializableField("buyoutLogData")]
		[Optional]
		protected BuyoutActionLogFormatter m_buyoutLogData = BuyoutActionLogFormatter.CreateEmpty();

		public CancelBuyoutAction() : base() {}
		public CancelBuyoutAction(Buildings buildings, BuyoutBuildingModel model, UserModel user) : base(buildings, model) 
		{
			m_buyoutLogData = new BuyoutActionLogFormatter(model, user, false);
		}

		public BuyoutActionLogFormatter buyoutLogData
		{
			get { return m_buyoutLogData; }
		}

		public override bool ExecuteImpl(UserModel user)
		{
			BuyoutBuildingModel model = this.GetBuyout(user.buildings, currentSession.buyouts);
			if (model == null)
				return false;
			currentSession.buyouts.Remove(model);
			Users.Ref userRef = model.GetUser(user.buildings);
			// This must run after GetBuyout, because GetBuyout is what sets m_target.
			user.buildings.BuyoutCancel(m_target, userRef);

			currentSession.SetDirty();
			return true;
		}
	}

	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Buyout_cancelByUser)]
	public class CancelBuyoutByUserAction : CancelBuyoutAction
	{
		public CancelBuyoutByUserAction() : base() {}
		public CancelBuyoutByUserAction(Buildings buildings, BuyoutBuildingModel model, UserModel user) : base(buildings, model, user) {}
	}
}
