/*
 * Converts between msgpack bytes and game objects by pairing the MsgPack library with
 * ObjSerializer's plain-tree conversion.
 */
using UnityEngine;
using MsgPack;
using System;

namespace President{
public class MsgPackSerializer{

	public MsgPackSerializer(){
	}

	public T Deserialize<T>(byte[] buffer){
		return (T)Deserialize(typeof(T),buffer);
	}

	public object Deserialize(System.Type type,byte[] buffer){
		// With native plugins ready, the bytes become a native root that is disposed once the
		// object is filled. Otherwise a managed tree is wrapped in a DeserializationRoot.
		if(NativePlugins.initialized)
			using(NativePureObjectRoot root = MsgPack.MsgPack.DeserializeAsPureObject(buffer)){
				return ObjSerializer.Deserialize(type,root);
			}
		else
			return ObjSerializer.Deserialize(type,new DeserializationRoot(MsgPack.MsgPack.Deserialize(buffer)));
	}
	
	public byte[] Serialize(object obj){
		byte[] result = MsgPack.MsgPack.Serialize(ObjSerializer.Serialize(obj));
		return result;
	}
	
	
}

}
