/*
 * Declares a read-only path, title, panel prefab name and activity flag for a page.
 */
namespace President.Models.WebPage
{
	public interface IWebPage
	{
		string path{ get; }
		string title { get; }
		string panelPrefab { get; }
		bool activity { get; }
	}
}
