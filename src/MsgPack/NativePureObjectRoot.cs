using System;
using President;

namespace MsgPack{
/// <summary>
/// A cursor over a tree decoded from msgpack, given out by MsgPack.DeserializeAsPureObject.
/// The tree lives in managed memory, so Dispose has nothing to free.
/// </summary>
public class NativePureObjectRoot : DeserializationRoot, IDisposable{
	public NativePureObjectRoot(object tree) : base(tree){
	}

	public void Dispose(){
	}
}
}
