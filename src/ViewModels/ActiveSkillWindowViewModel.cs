using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// アクティブスキル発動ウインドウ
	/// </summary>
	public class ActiveSkillWindowViewModel : ViewModel
	{
		BuildingModel m_building;

		/// <summary>
		/// OK
		/// </summary>
		public Command OnUse;
		/// <summary>
		/// キャンセル
		/// </summary>
		public Command OnCancel;

		/// <summary>
		/// コンストラクタ(デザイナー用)
		/// </summary>
		public ActiveSkillWindowViewModel()
		{
			// Empty delegates let the view call OnUse and OnCancel before anyone assigns a
			// handler.
			OnUse = delegate() { };
			OnCancel = delegate() { };
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ActiveSkillWindowViewModel(ViewModel parent, BuildingModel building) : base(parent)
		{
			OnUse = delegate() { };
			OnCancel = delegate() { };
			m_building = building;
		}

		/// <summary>
		/// 利用可能か
		/// </summary>
		public bool isActive
		{
			// A null building means inactive. Null is passed as the argument to
			// CanInvokeActiveSkill.
			get{ return m_building != null && m_building.CanInvokeActiveSkill(null); }
		}

		/// <summary>
		/// 名称
		/// </summary>
		public string title
		{
			// Unlike isActive, this, description and staffIcon read m_building without a null
			// check, so they need the building constructor.
			get{ return m_building.def.activeSkill.descDef.staff.name; }
		}

		/// <summary>
		/// 説明文
		/// </summary>
		public string description
		{
			get{ return m_building.def.activeSkill.GetDescription(); }
		}

		/// <summary>
		/// 提督アイコン
		/// </summary>
		public SpriteRepresentation staffIcon
		{
			get{ return m_building.def.activeSkill.descDef.staff.image; }
		}

	}
}
