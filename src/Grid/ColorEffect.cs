/*
 * Pairs a white-add amount with a gray amount as a small value type.
 */
namespace President.Grid
{
	public struct ColorEffect
	{
		public float whiteAdd;
		public float gray;

		public ColorEffect(float whiteAdd, float gray)
		{
			this.whiteAdd = whiteAdd;
			this.gray = gray;
		}
	}
}
