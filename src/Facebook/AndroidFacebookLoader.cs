/*
 * Returns the Android implementation from the component factory as this loader's Facebook object.
 */
namespace Facebook
{
	public class AndroidFacebookLoader : FB.CompiledFacebookLoader
	{
		protected override IFacebook fb
		{
			get
			{
				return FBComponentFactory.GetComponent<AndroidFacebook>();
			}
		}
	}
}
