namespace President.Models
{
	/// <summary>
	/// The rarity of a gacha item, as GachaItemModel.rarityType gives it.
	/// </summary>
	public enum rarityType
	{
		SPECIALIST = 2,
	}
}
