using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis.MultiPlay
{
	/// <summary>
	/// 単発のガチャを回す
	/// </summary>
	[EntryPoint("/user-multi-areas/get-single-coin")]
	public class GetSingleCoin : Api<SingleCoinRequestModel>
	{
	}
}
