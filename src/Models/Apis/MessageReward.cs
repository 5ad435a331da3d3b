/*
 * Claims a world message reward. No constructor takes the id, so the caller sets the public
 * mobMessageId field.
 */
using President.Networking;
using President.Models.Apis.Responses;

namespace President.Models.Apis
{
	/// <summary>
	/// ワールドのメッセージ報酬を受け取る
	/// </summary>
	[EntryPoint("/mob/message-reward")]
	public class MessageReward : Api<RewardWithEventModel>
	{
		[PostParam("mobMessageId")]
		public int mobMessageId;
	}
}
