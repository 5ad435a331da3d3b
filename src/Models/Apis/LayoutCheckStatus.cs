/*
 * Declares the layout status-check request, which takes no parameters and expects a
 * LayoutCheckStatusModel.
 */
using President.Networking;
using President.Models.Apis.Responses;

namespace President.Models.Apis
{
	[EntryPoint("/user-layout/check-status")]
	public class LayoutCheckStatus : Api<LayoutCheckStatusModel>
	{
	}
}
