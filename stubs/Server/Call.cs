// Part of the stand-in of the game's server (see GameServer.cs).
// One request to an endpoint: what the client posted (read into the game's own request object), who sent
// it, and what goes back besides the answer (headers, actions, an error).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President;
using President.Networking;

namespace ServerStandIn {
	sealed class Call {
		public ApiEntry entry;
		public Api api;                                      // null for a request without parameters (GET)
		public IDictionary<string, object> args = new Dictionary<string, object>();
		public string token;
		public PlayerRecord record;                          // the sender's record, when the token names one
		public readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		public List<object> actions;                         // the envelope's "actions", when set
		public int? version;                                 // the envelope's "version" when not the sender's (a room's)
		public Error error;

		public bool Has(string name) {
			return args.ContainsKey(name) && args[name] != null;
		}

		public object Arg(string name) {
			object value;
			return args.TryGetValue(name, out value) ? value : null;
		}

		public string Str(string name) { return PlainTree.Str(Arg(name)); }
		public int Int(string name) { return (int)PlainTree.Long(Arg(name)); }
		public bool Bool(string name) { return PlainTree.Bool(Arg(name)); }

		// The argument as a plain tree, as the game's serializer writes it.
		public object Tree(string name) {
			return ObjSerializer.Serialize(Arg(name));
		}

		// A list of ids as the request holds it: a list, or a comma-separated string.
		public List<int> Ints(string name) {
			var value = Arg(name);
			if (value is string s) return s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => (int)PlainTree.Long(x.Trim())).ToList();
			if (value is IEnumerable list) return list.Cast<object>().Select(x => (int)PlainTree.Long(x)).ToList();
			return new List<int>();
		}

		// The sender's record; an endpoint that needs one answers an error without it.
		public PlayerRecord Player() {
			if (record == null) throw new CallError(ErrorType.CRITICAL, "This player is not known to the server.");
			return record;
		}
	}

	// An error the client is meant to see in the envelope's "error".
	sealed class CallError : Exception {
		public readonly ErrorType type;

		public CallError(ErrorType type, string message) : base(message) {
			this.type = type;
		}
	}
}
