namespace President
{
	/// <summary>
	/// A reference that does not keep its target alive: Target reads null once the target has
	/// been collected.
	/// </summary>
	public class WeakReference<T> where T : class
	{
		readonly System.WeakReference m_reference;

		public WeakReference(T target)
		{
			m_reference = new System.WeakReference(target);
		}

		public bool IsAlive
		{
			get { return m_reference.IsAlive; }
		}

		public T Target
		{
			get { return m_reference.Target as T; }
			set { m_reference.Target = value; }
		}
	}
}
