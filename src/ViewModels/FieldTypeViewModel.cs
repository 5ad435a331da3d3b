/*
 * Wraps a FieldTypeDef, passing its name and icon straight through for display.
 */
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// ビルを置ける地面の種類一つの ViewModel (アイコン)
	/// </summary>
	public class FieldTypeViewModel : ViewModel
	{
		readonly FieldTypeDef m_def;

		public FieldTypeViewModel(FieldTypeDef def)
		{
			m_def = def;
		}

		public FieldTypeDef def { get { return m_def; } }
		public string name { get { return m_def.name; } }
		public SpriteRepresentation icon { get { return m_def.icon; } }
	}
}
