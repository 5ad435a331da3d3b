/*
 * Supplies a tutorial's instruction list, with lock settings for UI buttons, features and the
 * action sender. It also provides a cleanup flag and a language pack along with the pack's name.
 */
using System.Collections.Generic;
using President.Models;
using President.Tutorial.Defs;

namespace President.Tutorial {
	public interface IInstructionsProvider {
		/// <summary>
		/// Although the property is read-only, the List&lt;T&gt; it returns still lets a holder add
		/// or remove instructions.
		/// </summary>
		List<TutorialInstruction> instructions {get;}
		/**
		 * 処理中にコントロール部分がタップされると、処理を離れて不正に進むので
		 * これを使ってなんとかする。
		 * ロックされているときは、コントロールは絶対無効になる。
		 *
		 */
		bool lockGameUIButtons { get; }
		/**
		 * ボタンをロックするついで。
		 */
		IEnumerable<FeatureType> lockFeatures { get; }
		/**
		 * アクションをロックするついで。
		 */
		bool lockActionSender { get; }
		/**
		 * チュートリアル成立後にboolの効果が持続しないように
		 * クリンナップして別の完了処理を挟みます
		 */
		bool cleanUpAfterInstructions { get; }
		/// <summary>
		/// The name and the LangPack object are exposed as two separate read-only members.
		/// </summary>
		string langPackName { get; }
		LangPack langPack { get; }
	}
}
