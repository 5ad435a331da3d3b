using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Marks a scene (a tutorial or story step) as done and hands out its rewards.
	/// </summary>
	[PresidentAction(ActionType.Scene_complete)]
	[MultiPlayAction(false)]
	public class CompleteSceneAction : PresidentAction
	{
		[SerializableField("sceneId", "完了したシーン")]
		protected Def<SceneDef>.Ref m_scene;

		public CompleteSceneAction()
		{
		}

		public CompleteSceneAction(SceneDef scene)
		{
			m_scene = scene.Reference;
		}

		public SceneDef scene
		{
			get { return m_scene.Value; }
		}

		/// <summary>
		/// The scene leaves the user's pending scenes; its FINISH_SCENE event is left to the caller.
		/// </summary>
		public override bool ExecuteImpl(UserModel user)
		{
			if(user.scenes != null)
			{
				SceneDefExtensions.Remove(user.scenes, scene);
			}
			user.GetRewards(scene.rewards);
			user.SetDirty();
			return true;
		}
	}

	internal static class CompleteSceneActionExtensions
	{
		public static CompleteSceneAction SceneFinish(this IHasUserExecutor user, SceneDef scene)
		{
			return user.Execute(new CompleteSceneAction(scene));
		}
	}
}
