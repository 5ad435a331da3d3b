using System;

namespace President.Networking
{
	/// <summary>
	/// A message of the realtime channel. The field "c" holds its MsgType, which picks the class;
	/// a type this client does not know reads as a NoneMsg.
	/// </summary>
	[SuperClass(typeof(MsgType), "c", SuperClassAttribute.Type.INT)]
	public class Msg
	{
		public Msg()
		{
		}

		/// <summary>
		/// Runs handler when this message is a T.
		/// </summary>
		public void Dispatch<T>(Action<T> handler) where T : Msg
		{
			var msg = this as T;
			if (msg != null)
			{
				handler(msg);
			}
		}
	}
}
