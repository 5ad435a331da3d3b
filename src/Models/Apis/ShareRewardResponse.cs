namespace President.Models.Apis
{
	/// <summary>
	/// The share reward's state after a share.
	/// </summary>
	public class ShareRewardResponse
	{
		[SerializableField("model")]
		protected ShareScreenShotModel m_model;

		public ShareScreenShotModel model { get { return m_model; } }
	}
}
