/*
 * Defines a store category read from definition data, holding a translated name and a reference to
 * the category group it belongs to. Deserialize reads name, group and id as mandatory keys and the
 * compatibility value as optional, pairing each Push with a Pop.
 */
namespace President.Models.Defs
{
	/// <summary>
	/// 店のカテゴリ定義
	/// </summary>
	[StaticSerializable]
	public class StoreCategoryDef : Def<StoreCategoryDef>, IStaticSerializable
	{
		[SerializableField("name")] protected TranslateModel m_name;
		[SerializableField("storeCategoryGroupId")] private Def<StoreCategoryGroupDef>.Ref m_group;

		public StoreCategoryDef () {}
		/// <summary>
		/// デシリアライズ
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			{
				var d = dic.Push (m_cache_name);
				m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable (ctx, typeof(TranslateModel), d);
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_group);
				// A null group id gives a null reference, so group has no Ref to resolve.
				m_group = d.isNull ? null : new Def<StoreCategoryGroupDef>.Ref(new XorInt(d.intValue, ctx));
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_id);
				m_id = new XorInt(d.intValue, ctx);
				dic.Pop ();
			}
			if( dic.TryPush (m_cache_compatibleVersion)) {
				var d = dic;
				m_compatibleVersion = new XorInt(d.intValue, ctx);
				dic.Pop ();
			}
		}
		// cache of field-name-to-integer-index mapping
		private static DicKey m_cache_name = new DicKey ("name");
		private static DicKey m_cache_group = new DicKey ("storeCategoryGroupId");
		private static DicKey m_cache_id = new DicKey ("id");
		private static DicKey m_cache_compatibleVersion = new DicKey ("v");
		
		/// <summary>
		/// TranslateModel is returned as a string here, so a conversion from TranslateModel to
		/// string must exist.
		/// </summary>
		public string name { get { return m_name; } }
		public StoreCategoryGroupDef group { get { return m_group.Value; } }
	}
}
