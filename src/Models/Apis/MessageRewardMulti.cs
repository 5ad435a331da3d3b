/*
 * Multi-play counterpart of MessageReward, posting mobMessageId to the mob-multi endpoint and
 * returning a RewardWithEventModel.
 */
using President.Networking;
using President.Models.Apis.Responses;

namespace President.Models.Apis
{
	/// <summary>
	/// マルチのメッセージ報酬を受け取る
	/// </summary>
	[EntryPoint("/mob-multi/message-reward")]
	public class MessageRewardMulti : Api<RewardWithEventModel>
	{
		[PostParam("mobMessageId")]
		public int mobMessageId;
	}
}
