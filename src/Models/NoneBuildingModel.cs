/*
 * Placeholder building for the NONE type that reads only its hash and version, each only when its
 * key is present.
 */
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(BuildingType.NONE)]
	public class NoneBuildingModel : BaseBuildingModel, IStaticSerializable
	{
		private static DicKey s_keyHash    = new DicKey("hash");
		private static DicKey s_keyVersion = new DicKey("version");

		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
			if (dic.TryPush(s_keyHash)) {
				// Accepts the hash either as a plain string node or through generic string
				// deserialization.
				m_hash = dic.isString ? dic.stringValue : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), dic);
				dic.Pop();
			}
			if (dic.TryPush(s_keyVersion)) {
				m_version = new XorInt(dic.intValue, ctx);
				dic.Pop();
			}
		}
	}
}
