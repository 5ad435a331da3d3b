namespace President.Models
{
	/// <summary>
	/// Multiplies the price of moving the user's buildings by rate while it lasts.
	/// </summary>
	[SubClass(AreaAbilityType.MOVE_PRICE_CHANGE)]
	public class MovePriceChangeAbilityModel : AreaAbilityModel
	{
		[SerializableField("rate"), Optional]
		protected XorFloat m_rate = 1.0f;

		public float rate
		{
			get { return m_rate; }
		}
	}
}
