/*
 * Fires the commander's Invoke when a TextSpeechBox on the same GameObject reports completion;
 * without such a box, nothing is subscribed.
 */
namespace President.Binders {
	/// <summary>
	/// テキストスピーチの表示完了処理handler
	/// </summary>
	public class TextSpeechCompleteCommander : Commander
	{
		private void Awake() {
			var speech = GetComponent<TextSpeechBox>();
			if(speech) {
				speech.OnComplete += OnSpeechComplete;
			}
		}

		private void OnSpeechComplete()
		{
			Invoke();
		}
	}
}
