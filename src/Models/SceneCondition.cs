/*
 * Scores the user 1 once the scene named by value is finished and no tutorial is processing,
 * against a fixed target of 1.
 */
using C = Message.Common_msg;
using President.Tutorial;
using President.Models.Defs;

namespace President.Models
{
	[SubClass(ConditionType.SCENE)][StaticSerializable]
	public partial class SceneCondition : TargetUserCondtion
	{
		/// <summary>
		/// シーン情報を返す
		/// </summary>
		public Defs.SceneDef scene
		{
			// value is read as a scene definition id, and the definition is fetched again on every
			// access.
			get { return Defs.SceneDef.Get(this.value); }
		}
		
		/// <summary>
		/// 現在のstateを返す
		/// </summary>
		public override int GetCurrentValue(UserModel user)
		{
			if (!this.scene.IsFinish(user))
				return 0;

			// SceneDefとCondition共にエピローグチュートリアルのシーンはマスタを修正できないので、
			// エピローグチュートリアル中は闇キャンペーンを始められないようにする
			// （闇キャンペーンはHUDの闇キャンシーンIDが変更されるまで光キャンペーンが完了しないことで始められないようにしている）
			if (TutorialController.Instance.processing)
				return 0;

			return 1;
		}

		/// <summary>
		/// 目標値を返す
		/// </summary>
		public override int GetTargetValue()
		{
			return 1;
		}
	}
}
