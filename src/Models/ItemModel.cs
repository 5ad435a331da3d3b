/*
 * Serialized pair of an item reference and a count. The count is held as an XorInt and converted
 * to and from int.
 */
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// A number of items of one kind.
	/// </summary>
	public class ItemModel
	{
		[SerializableField("itemId")]
		protected Def<ItemDef>.Ref m_item;

		[SerializableField("count"), Optional]
		protected XorInt m_count;

		public ItemModel()
		{
		}

		public ItemModel(ItemDef item, int count)
		{
			// A null item leaves the reference null, and the item property then reads null.
			m_item = item != null ? item.Reference : null;
			m_count = count;
		}

		public ItemModel(Def<ItemDef>.Ref item, int count = 1)
		{
			m_item = item;
			m_count = count;
		}

		public ItemDef item
		{
			get { return m_item != null ? m_item.SafeValue : null; }
		}

		public int count
		{
			get { return m_count; }
			set { m_count = value; }
		}

		public override string ToString()
		{
			// A missing reference prints id 0; for example, a count of 3 with no item gives 0x3.
			return string.Format("{0}x{1}", m_item != null ? m_item.id : 0, (int)m_count);
		}
	}
}
