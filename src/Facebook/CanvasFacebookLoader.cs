/*
 * Supplies the class name "CanvasFacebook" to its remote loader base.
 */
namespace Facebook
{
	public class CanvasFacebookLoader : FB.RemoteFacebookLoader
	{
		protected override string className
		{
			get
			{
				return "CanvasFacebook";
			}
		}
	}
}
