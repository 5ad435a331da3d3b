/*
 * Requests that send a batch of game actions, none of which reads a response body. The
 * single-play, attack and social variants share one constructor that stores the ActionListModel
 * posted as data. The multiplayer variant also posts its area ID and keeps the list only as a
 * MultiActionListModel.
 */
using President.Networking;
namespace President.Models.Apis
{
	/// <summary>
	/// 一人用ゲームでのアクション
	/// </summary>
	public abstract class ExecuteActionBase : Api<None>
	{
		protected ExecuteActionBase(){}
	}

	public abstract class NotMultiExecuteActionBase : ExecuteActionBase
	{
		[PostParam("data")]
		protected ActionListModel m_list;

		public NotMultiExecuteActionBase(ActionListModel actionList)
		{
			m_list = actionList;
		}
	}
	
	/// <summary>
	/// 一人用のアクション
	/// </summary>
	[EntryPoint("/single-plays/execute")]
	public class ExecuteAction : NotMultiExecuteActionBase
	{
		public ExecuteAction(ActionListModel actionList)
			: base(actionList)
		{
		}
	}

	/// <summary>
	/// 襲撃するとき用のアクション
	/// </summary>
	[EntryPoint("/attack-plays/execute")]
	public class ExecuteAttackerAction : NotMultiExecuteActionBase
	{
		public ExecuteAttackerAction(ActionListModel actionList)
			: base(actionList)
		{
		}
	}

	/// <summary>
	/// 対戦のアクション
	/// </summary>
	[EntryPoint("/multi-plays/execute")]
	public class ExecuteMultiAction : ExecuteActionBase
	{
		[PostParam("multiAreaId")]
		protected int m_multiAreaId;

		[PostParam("data")]
		protected MultiActionListModel m_list;

		public ExecuteMultiAction(int multiAreaId, ActionListModel actionList)
		{
			m_multiAreaId = multiAreaId;
			// The as-cast yields null when the list is not a MultiActionListModel, so a plain
			// ActionListModel leaves data null.
			m_list        = actionList as MultiActionListModel;
		}
	}

	/// <summary>
	/// ソーシャルのアクション
	/// </summary>
	[EntryPoint("/social-plays/execute")]
	public class ExecuteSocialAction : NotMultiExecuteActionBase
	{
		public ExecuteSocialAction(ActionListModel actionList)
			: base(actionList)
		{
		}
	}
}
