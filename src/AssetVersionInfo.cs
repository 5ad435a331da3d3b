namespace President
{
	/// <summary>
	/// The version of one directory's asset index, as a response's "assetVersion" lists it.
	/// </summary>
	public class AssetVersionInfo
	{
		[SerializableField("name")]
		protected string m_name;

		[SerializableField("version")]
		protected XorInt m_version;

		public AssetVersionInfo()
		{
		}

		public string name { get { return m_name; } }
		public int version { get { return m_version; } }
	}
}
