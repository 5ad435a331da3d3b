using President.Models.Defs;

namespace President.Grid
{
	/// <summary>The visitor strikes an obstacle with the tool of the item used to remove it.</summary>
	public class VisitorDamageToObstacle : VisitorState
	{
		private Def<BuildingDeleteItemDef>.Ref m_deleteItem;

		public BuildingDeleteItemDef deleteItem
		{
			get { return m_deleteItem != null ? m_deleteItem.Value : null; }
		}

		public void SetUp(Def<BuildingDeleteItemDef>.Ref deleteItem)
		{
			m_deleteItem = deleteItem;
		}

		protected override void EnterImpl()
		{
			base.EnterImpl();
			visitor.isMovable = false;
			var item = deleteItem;
			Play(item != null ? item.damageAnimClipName : "hit");
		}
	}
}
