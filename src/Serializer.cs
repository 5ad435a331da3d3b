using System;

namespace President{
/// <summary>
/// The game's serializer: msgpack bytes (through MsgPackSerializer) and, in jsonSerializer,
/// JSON text, both to and from objects through ObjSerializer.
/// </summary>
public static class Serializer{
	static readonly MsgPackSerializer msgPackSerializer = new MsgPackSerializer();

	public static readonly JsonSerializer jsonSerializer = new JsonSerializer();

	public static byte[] Serialize(object obj){
		return msgPackSerializer.Serialize(obj);
	}

	public static T Deserialize<T>(byte[] buffer){
		return msgPackSerializer.Deserialize<T>(buffer);
	}

	public static object Deserialize(Type type, byte[] buffer){
		return msgPackSerializer.Deserialize(type, buffer);
	}

	/// <summary>
	/// JSON text to and from objects: MiniJSON parses the text into a plain tree, and
	/// System.Text.Json writes the plain tree that ObjSerializer makes.
	/// </summary>
	public class JsonSerializer{
		public string Serialize(object obj, SerializationContext ctx = null){
			return System.Text.Json.JsonSerializer.Serialize(ObjSerializer.Serialize(obj, ctx));
		}

		public T Deserialize<T>(string json, SerializationContext ctx = null){
			return (T)Deserialize(typeof(T), json, ctx);
		}

		public object Deserialize(Type type, string json, SerializationContext ctx = null){
			return ObjSerializer.DeserializeImpl(ctx, type, new DeserializationRoot(MiniJSON.Json.Deserialize(json)));
		}
	}
}
}
