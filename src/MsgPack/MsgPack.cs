using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MessagePack;

namespace MsgPack{
/// <summary>
/// The msgpack codec of plain trees. Maps read as Dictionary&lt;string,object&gt; (keys as strings),
/// arrays as List&lt;object&gt;, str as string, bin as byte[], integers as long (ulong past
/// long.MaxValue), float32 as float, float64 as double, bool and nil as bool and null. The bytes
/// are read and written by the MessagePack package.
/// </summary>
public static class MsgPack{

	public static byte[] Serialize(object tree){
		var buffer = new ArrayBufferWriter<byte>();
		var writer = new MessagePackWriter(buffer);
		Write(ref writer, tree);
		writer.Flush();
		return buffer.WrittenSpan.ToArray();
	}

	public static object Deserialize(byte[] bytes){
		var reader = new MessagePackReader(bytes);
		return Read(ref reader);
	}

	public static NativePureObjectRoot DeserializeAsPureObject(byte[] bytes){
		return new NativePureObjectRoot(Deserialize(bytes));
	}

	static void Write(ref MessagePackWriter writer, object node){
		switch(node){
		case null: writer.WriteNil(); return;
		case string s: writer.Write(s); return;
		case bool b: writer.Write(b); return;
		case byte[] bytes: writer.Write(bytes); return;
		case float f: writer.Write(f); return;
		case double d: writer.Write(d); return;
		case ulong u: writer.Write(u); return;
		case IDictionary dic:
			writer.WriteMapHeader(dic.Count);
			foreach(DictionaryEntry entry in dic){
				writer.Write(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
				Write(ref writer, entry.Value);
			}
			return;
		case IList list:
			writer.WriteArrayHeader(list.Count);
			foreach(var item in list)
				Write(ref writer, item);
			return;
		}
		var code = Convert.GetTypeCode(node);
		if(code < TypeCode.SByte || code > TypeCode.Int64)
			throw new ArgumentException("not a plain tree node: " + node.GetType());
		// The other integer types, in the smallest encoding that holds the value.
		writer.Write(Convert.ToInt64(node, CultureInfo.InvariantCulture));
	}

	static object Read(ref MessagePackReader reader){
		switch(reader.NextMessagePackType){
		case MessagePackType.Nil:
			reader.ReadNil();
			return null;
		case MessagePackType.Boolean:
			return reader.ReadBoolean();
		case MessagePackType.Integer:
			if(reader.NextCode == MessagePackCode.UInt64)
				return reader.ReadUInt64();
			return reader.ReadInt64();
		case MessagePackType.Float:
			if(reader.NextCode == MessagePackCode.Float32)
				return reader.ReadSingle();
			return reader.ReadDouble();
		case MessagePackType.String:
			return reader.ReadString();
		case MessagePackType.Binary:
			return reader.ReadBytes().Value.ToArray();
		case MessagePackType.Array:{
			int count = reader.ReadArrayHeader();
			var list = new List<object>(count);
			for(int i = 0; i < count; i++)
				list.Add(Read(ref reader));
			return list;
		}
		case MessagePackType.Map:{
			int count = reader.ReadMapHeader();
			var dic = new Dictionary<string,object>(count);
			for(int i = 0; i < count; i++){
				var key = Convert.ToString(Read(ref reader), CultureInfo.InvariantCulture);
				dic[key] = Read(ref reader);
			}
			return dic;
		}
		default:
			throw new NotSupportedException("msgpack type " + reader.NextMessagePackType + " is not read into a plain tree");
		}
	}
}
}
