/*
 * Issues typed API requests and returns a YieldInstruction that a coroutine can yield on, while an
 * Error and the result go to a callback.
 */
using System;
using UnityEngine;

namespace President.Networking
{
	/// <summary>
	///		接続に用いるリクエスタ
	/// </summary>
	public interface IApiRequester
	{
		bool isWorking{ get; }
		YieldInstruction Request<T>(Api api, Action<Error, T> callback);
	}
}
