/*
 * Read-only JSON data for posting to another app: its package name, a URL in that app's format,
 * and a store URL to use if that fails.
 */
using President.Models;

namespace President.Models.WebPage
{
	public class PostSNSModel
	{
		#region Json

		[SerializableField("package", "対象AppPcakageName")]
		protected string m_package;
		[SerializableField("url", "対象Appフォーマットにあったurl")]
		protected string m_url;
		[SerializableField("storeUrl", "駄目だった時のストアURL")]
		protected string m_storeUrl;

		#endregion

		public string package { get { return m_package; } }
		public string url { get { return m_url; } }
		public string storeUrl { get { return m_storeUrl; } }
	}
}
