namespace President {
	/// <summary>
	/// Base of the references that hold a def by its id.
	/// </summary>
	public class Ref {
		protected XorInt m_id;

		public Ref() {
		}

		public Ref(XorInt id) {
			m_id = id;
		}

		public int id { get { return m_id; } }
	}
}
