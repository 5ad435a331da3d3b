namespace President.Models
{
	/// <summary>Ground information for areas that do not use it: every cell is normal ground.</summary>
	public class NullGroundInformationProvider : IGroundInformationProvider
	{
		public GroundType GetAt(int x, int y)
		{
			return GroundType.NORMAL;
		}
	}
}
