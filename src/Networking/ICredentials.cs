/*
 * Supplies the API and asset host strings and a flag that turns off encryption.
 */
namespace President.Networking
{
	public interface ICredentials
	{
		string apiHost { get; }
		string assetHost { get; }
		bool dontEncrypt { get; }
	}
}
