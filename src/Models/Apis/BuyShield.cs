/*
 * Request to /gold/shield that posts the shield id as id and the caller's current gold as nowGold,
 * with BuyShieldResponse as its response type.
 */
using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Buys a shield with gold.
	/// </summary>
	[EntryPoint("/gold/shield")]
	public class BuyShield : Api<BuyShieldResponse>
	{
		[PostParam("id")]
		protected int m_shieldId;

		[PostParam("nowGold")]
		protected int m_nowGold;

		public BuyShield(int id, int nowGold)
		{
			m_shieldId = id;
			m_nowGold = nowGold;
		}
	}
}
