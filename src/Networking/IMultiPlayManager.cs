/*
 * Use takes a usage and a connection callback that receives an Error. Send transmits a Msg and
 * Release ends the use, while incoming messages and errors arrive through the two events.
 */
using System;
using President.Models;

namespace President.Networking {
	public interface IMultiPlayManager
	{
		event Action<Msg> OnReceiveMsg;
		event Action<Error> OnError;
		bool isReady{ get; }
		MsgSettingModel setting { get; }
		void Use(MultiPlayManager.Usage usage, Action<Error> onConnected);
		void Release();
		void Send(Msg msg);
	}
}
