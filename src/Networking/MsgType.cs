/*
 * Message type codes: a negative connection-failure code, NONE at 0, then kinds for connection,
 * room, leave, message, user and attack.
 */
namespace President.Networking
{
	public enum MsgType
	{
		ERROR_CONNECT_FAILED = -1,

		NONE = 0,

		//--------------------------------------
		// Automaton Usage
		//--------------------------------------
		CONNECTION,
		DISCONNECTION,
		/// <summary>
		/// ACTION is set to 4 explicitly, so no member has value 3. REFRESH becomes 5, and the
		/// later members count up from there.
		/// </summary>
		ACTION = 4,
		REFRESH,
		COMPLETE_MATCHING,


		//--------------------------------------
		// Domain Controller
		//--------------------------------------
		SOCIAL_ROOM,
		MULTI_ROOM,
		SOCIAL_LEAVE,
		MULTI_LEAVE,

		REQUEST_MESSAGES,
		LOG_MESSAGES,

		MESSAGE_JOIN_SOCIAL,
		MESSAGE_JOIN_MULTI,

		USER,

		// --------------------------------------
		// Attack
		// --------------------------------------
		MESSAGE_JOIN_ATTACK
	}
}
