using System;

namespace President.Grid
{
	/// <summary>A flag that calls back whenever Set changes its value.</summary>
	public class BooleanTrigger
	{
		private readonly Action<bool> m_onChange;

		public BooleanTrigger(Action<bool> onChange, bool initial)
		{
			m_onChange = onChange;
			value = initial;
		}

		public bool value { get; private set; }

		public void Set(bool flag)
		{
			if (value == flag) return;
			value = flag;
			m_onChange.SafeInvoke(flag);
		}
	}
}
