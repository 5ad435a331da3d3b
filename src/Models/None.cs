namespace President.Models {
	/// <summary>
	/// とりあえずのダミー
	/// </summary>
	public class None {
		/// <summary>
		/// Holds no data; used where a type is needed without content.
		/// </summary>
		public None()
		{
		}
	}
}
