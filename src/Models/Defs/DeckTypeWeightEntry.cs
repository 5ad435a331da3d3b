namespace President.Models.Defs
{
	/// <summary>
	/// How much buildings of one type weigh when a recommended deck is put together.
	/// </summary>
	public class DeckTypeWeightEntry
	{
		[SerializableField("type")]
		public BuildingTypeDef.Ref type;

		[SerializableField("rate")]
		public float rate;
	}
}
