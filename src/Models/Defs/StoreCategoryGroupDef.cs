/*
 * Defines a group of store categories with a translated name, icon name, title file name and
 * category type, all read from definition data. The keys iconName and type are read with TryPush,
 * so missing values keep their defaults. The icon property prefers the explicit iconName and
 * otherwise falls back to the icon of a representative building, found by scanning building store
 * entries. The title and title2 properties load language-specific sprites derived from fileName.
 */
using System.Linq;

namespace President.Models.Defs
{
	/// <summary>
	/// 店のカテゴリ群定義
	/// </summary>
	[StaticSerializable]
	public class StoreCategoryGroupDef : Def<StoreCategoryGroupDef>, IStaticSerializable
	{
		[SerializableField("name")] protected TranslateModel m_name;
		[Optional][SerializableField("iconName")] protected TranslateModel m_iconName;
		[SerializableField("fileName")] protected TranslateModel m_fileName;
		[TemporaryOptional][SerializableField("type")] protected CategoryType m_type;

		public StoreCategoryGroupDef () {}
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
			if (dic.TryPush (m_cache_iconName)) {
				var d = dic;
				m_iconName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable (ctx, typeof(TranslateModel), d);
				dic.Pop ();
			}
			{
				var d = dic.Push (m_cache_fileName);
				m_fileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable (ctx, typeof(TranslateModel), d);
				dic.Pop ();
			}
			if (dic.TryPush (m_cache_type)) {
				var d = dic;
				// The enum is read as an int and then cast to CategoryType.
				m_type = (CategoryType)(int)ObjSerializer.DeserializeEnum (ctx, typeof(CategoryType), d);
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
		private static DicKey m_cache_iconName = new DicKey ("iconName");
		private static DicKey m_cache_fileName = new DicKey ("fileName");
		private static DicKey m_cache_type = new DicKey ("type");
		private static DicKey m_cache_id = new DicKey ("id");
		private static DicKey m_cache_compatibleVersion = new DicKey ("v");
		
		public string name { get { return m_name; } }
		public string iconName { get { return m_iconName; } }
		public string fileName { get { return m_fileName; } }
		public CategoryType type { get { return m_type; } }
		/// <summary>
		/// このカテゴリ群の代表的な建物
		/// </summary>
		public BuildingDef representativeBuilding {
			get {
				// This takes the first building store entry, in GetAll order, whose category
				// belongs to this group. It scans all entries on every access and returns null
				// when none match.
				var store = StoreBuildingDef.GetAll().FirstOrDefault(x => x.category.group == this);
				return store != null ? store.building : null;
			}
		}
		
		/// <summary>
		/// 言語ごとのタイトル
		/// </summary>
		public SpriteRepresentation title { get {
				return SpriteRepresentation.Language (fileName);
			} }

		/// <summary>
		/// 言語ごとのタイトル部分2
		/// </summary>
		public SpriteRepresentation title2 { get {
				// fileName must end in a digit, because int.Parse throws otherwise. The digit is
				// incremented and put back, so a name ending in 1 ends in 2, and one ending in 9
				// ends in 10.
				var order2 = int.Parse (fileName.Substring (fileName.Length - 1)) + 1;
				var fileName2 = fileName.Substring (0, fileName.Length - 1) + order2;
				return SpriteRepresentation.Language (fileName2);
			} }
		/// <summary>
		/// アイコン画像への参照
		/// </summary>
		public SpriteRepresentation icon { get {
				// iconNameがあればそれを優先する
				if (!string.IsNullOrEmpty (m_iconName)) return SpriteRepresentation.Common (m_iconName);
				// 無ければ代表的な建物画像を使用する
				var building = representativeBuilding;
				// The result is null when the group has no iconName and no building store entry
				// points at it.
				return building != null ? building.icon : null;
			} }
	}
}
