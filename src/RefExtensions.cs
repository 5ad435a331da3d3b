namespace President {
	public static class RefExtensions {
		/// <summary>
		/// A missing reference and one holding id 0 both count as empty.
		/// </summary>
		public static bool IsEmpty(this Ref reference) {
			return reference == null || reference.id == 0;
		}
	}
}
