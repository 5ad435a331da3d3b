/*
 * Defines a store offer that trades gold for coins and names an image asset, all read from
 * definition data. Every serialized field is mandatory except the compatibility value. The sprite
 * is not serialized; it is built from the asset name on first access and cached in a field.
 */
namespace President.Models.Defs
{
	/// <summary>
	/// コイン定義
	/// </summary>
	[StaticSerializable]
	public class StoreCoinDef : Def<StoreCoinDef>, IStaticSerializable
	{
		[SerializableField("gold")] protected XorInt m_gold;
		[SerializableField("coin")] protected XorInt m_coin;
		[SerializableField("asset")] protected TranslateModel m_imageFileName;
		/// <summary>
		/// This field is not serialized and stays null until sprite first fills it.
		/// </summary>
		protected SpriteRepresentation m_sprite;

		public StoreCoinDef () {}
		/// <summary>
		/// デシリアライズ
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			{
				var d = dic.Push (m_cache_gold);
				m_gold = new XorInt(d.intValue, ctx);
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_coin);
				m_coin = new XorInt(d.intValue, ctx);
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_imageFileName);
				m_imageFileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable (ctx, typeof(TranslateModel), d);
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
		private static DicKey m_cache_gold = new DicKey ("gold");
		private static DicKey m_cache_coin = new DicKey ("coin");
		private static DicKey m_cache_imageFileName = new DicKey ("asset");
		private static DicKey m_cache_id = new DicKey ("id");
		private static DicKey m_cache_compatibleVersion = new DicKey ("v");
		
		/// <summary>
		/// ゴールド数
		/// </summary>
		public int gold { get { return m_gold; } }
		/// <summary>
		/// コイン数
		/// </summary>
		public int coin { get { return m_coin; } }

		/// <summary>
		/// The sprite is built from m_imageFileName only while m_sprite is null, and later calls
		/// reuse the stored instance.
		/// </summary>
		public SpriteRepresentation sprite { get { return m_sprite = m_sprite ?? SpriteRepresentation.Common(m_imageFileName); } }
	}
}
