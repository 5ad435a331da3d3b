namespace President.Models.Defs
{
	/// <summary>
	/// An entry of the obsolete happeningMobs list of a happening; still read so older data
	/// loads, and used for nothing else.
	/// </summary>
	public class HappeningMobModel
	{
		public HappeningMobModel()
		{
		}
	}
}
