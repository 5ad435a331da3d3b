/*
 * Makes a text component pulse between its starting color and loopColor while the boolean at the
 * isValid path is true. It restores the starting color when that value turns false. The pulse is
 * an iTween value tween from 0 to 1 in ping-pong mode that calls OnUpdateColor by name on each
 * update.
 */
namespace President.Binders {
	using UnityEngine;

	/// <summary>
	/// テキストの色を目的地まで繰り返す
	/// </summary>
	public class TextColorLoopBinder : TextBinder
	{
		[SerializeField]
		private Color loopColor;

		[SerializeField]
		private string isValid;

		[SerializeField]
		private float loopTime = 1.0f;

		private Color defaultColor = Color.white;

		protected override void AwakeImpl ()
		{
			base.AwakeImpl ();
			// The starting color comes from the first text component found in the order helper,
			// tk2d, TextMesh; if the helper exists but has no textMesh, the default stays white.
			if (m_textMeshHelper != null) {
				if(m_textMeshHelper.textMesh != null) {
				    defaultColor = m_textMeshHelper.textMesh.color;
				}
			}
			else if (m_tk2dTextMesh != null) {
				defaultColor = m_tk2dTextMesh.color;
			}
			else if(m_textMesh != null) {
				defaultColor = m_textMesh.color;
			}
		}

		public override void Refresh()
		{
			base.Refresh();

			iTween tween = this.GetComponent<iTween>();

			bool value = GetValue<bool>(isValid);
			if (value) {
				// Skipping when an iTween component already exists keeps repeated Refresh calls
				// from stacking tweens.
				if (tween == null) {
					iTween.ValueTo(
						gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", loopTime, "looptype", iTween.LoopType.pingPong, "onupdate", "OnUpdateColor")
					);	
				}
			}
			else {
				if (tween != null) {
					GameObject.Destroy(tween);
				}
				SetColor(defaultColor);
			}
		}

		private void OnUpdateColor(float value)
		{
			// For example, a value of 0.5 gives the color halfway between defaultColor and
			// loopColor.
			SetColor(Color.Lerp(defaultColor, loopColor, value));
		}

		private void SetColor(Color col)
		{
			if (m_textMeshHelper != null) {
				m_textMeshHelper.SetColor(col);
			}
			else if (m_tk2dTextMesh != null) {
				m_tk2dTextMesh.color = col;
			}
			else if(m_textMesh != null) {
				m_textMesh.color = col;
			}
		}
	}
}
