/*
 * Holds one chat line: the sender reference (serialized under "id"), the text, a system flag and
 * the time.
 */
using System;

namespace President.Models
{
	public class ChatMessage
	{
		[SerializableField("id")]
		public Users.Ref user;
		[SerializableField("message")]
		public string   message;
		[SerializableField("system")]
		public bool     system;
		[TemporaryOptional, SerializableField("time")]
		public DateTime time;
	}
}
