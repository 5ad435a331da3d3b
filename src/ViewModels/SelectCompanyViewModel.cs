/*
 * Tracks the new player's company choice as a single State: Idle, one of the two companies picked
 * and awaiting OK or cancel, or CompanySelected. Each is… property tests that one value. The four
 * Command fields start as empty lambdas, so calling one before it is assigned does nothing.
 */
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// 新しく始めるプレイヤーの会社選択 ViewModel。どちらを選んでいるかの状態を持つ
	/// </summary>
	public class SelectCompanyViewModel : ViewModel
	{
		public enum State
		{
			Idle,
			BillSelected,
			ZachSelected,
			CompanySelected,
		}

		public Command OnOk = () => { };
		public Command OnCancel = () => { };
		public Command OnSelectBill = () => { };
		public Command OnSelectZach = () => { };

		public State m_state = State.Idle;

		/// <summary>
		/// Sets the state and then calls SetDirty; assigning m_state directly changes the flags
		/// below without that call.
		/// </summary>
		public void ChangeState(State state)
		{
			m_state = state;
			SetDirty();
		}

		public bool isIdle { get { return m_state == State.Idle; } }
		public bool isBillSelected { get { return m_state == State.BillSelected; } }
		public bool isZachSelected { get { return m_state == State.ZachSelected; } }

		/// <summary>
		/// A company is chosen and waits for OK or cancel.
		/// </summary>
		public bool isConfirming { get { return isBillSelected || isZachSelected; } }

		public bool isCompanySelected { get { return m_state == State.CompanySelected; } }

		/// <summary>
		/// Read from CompanyDef.Bill.Value on every get rather than stored here.
		/// </summary>
		public string billName { get { return CompanyDef.Bill.Value.name; } }
		public string zachName { get { return CompanyDef.Zach.Value.name; } }
	}
}
