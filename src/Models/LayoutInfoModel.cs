namespace President.Models
{
	/// <summary>
	/// Whether the player has the layout menu (edit mode).
	/// </summary>
	public class LayoutInfoModel
	{
		[SerializableField("isShowLayoutMenu"), Optional]
		protected bool m_isShowLayoutMenu;

		public bool isShowLayoutMenu
		{
			get { return m_isShowLayoutMenu; }
		}
	}
}
