/*
 * Tutorial steps that the tutorial controller runs one at a time: each class turns serialized
 * fields into an action through Execute, and some override Wait so the sequence pauses until that
 * action ends. They move and shake the grid camera, change buildings, create, animate and remove
 * characters, spawn reward effects, lock features and finish scenes. Most steps find buildings by
 * running a BuildingMatcher over the grid facade's building list. Some steps keep state between
 * Execute and Wait, so Wait must run after Execute on the same instance.
 */
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.TalkChara;
using President.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Tutorial.Defs
{
	[Describe("建物/アクティブスキルを即時使えるようにする")]
	[SubClass(TutorialInstructionType.ACTIVE_SKILL_TIME_CHANGE)]
	public class AddActiveSkillTimeInstructions : TutorialInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;
		public override void Execute(TutorialController controller)
		{
			// First throws InvalidOperationException if no building matches, so the matcher must
			// select a building that exists when this step runs.
			Building building = SingletonBehaviour<GridFacade>.Instance.buildings.First((Building x) => m_matcher.Match(x.buildingModel));
			building.buildingModel.BoostActiveSkill();
		}
	}
	[SubClass(TutorialInstructionType.BUILD_COMPLETE_EFFECT)]
	[Describe("建物/建設完了時のエフェクトを出す(エフェクトのみ表示)")]
	public class BuildingEffectInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;
		public override void Execute(TutorialController controller)
		{
			// As above, First throws when nothing matches. Only the completion effect is played;
			// the building's state is left as it is.
			Building building = facade.buildings.First((Building x) => m_matcher.Match(x.buildingModel));
			building.GetComponent<CompleteEffectController>().ShotComplete();
		}
	}
	[SubClass(TutorialInstructionType.BUILD_GENERATE_SPRITE_CHANGE)]
	[Describe("建物/指定した生産建物画像を変更する")]
	public class BuildingSpriteInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;
		[SerializableField("spriteType")]
		private string m_type;
		public override void Execute(TutorialController controller)
		{
			Building building = facade.buildings.First((Building x) => m_matcher.Match(x.buildingModel));
			// One sprite name, built from the building's def, the chosen sprite type, its rotation
			// and the static lower-detail flag, keys both the prefab and the material below.
			string generateBuildingSpriteName = building.buildingModel.def.GetGenerateBuildingSpriteName(m_type, building.buildingModel.rotation, BuildingModel.isLower);
			// The prefab comes from the "BuildingBase" bundle at high loading priority and the
			// material from the "BuildingMaterial" bundle, both under the same name.
			AssetLocation first = AssetLocation.PrefabBundle("BuildingBase", generateBuildingSpriteName, LoadingPriority.HIGH);
			AssetLocation second = AssetLocation.MaterialBundle("BuildingMaterial", generateBuildingSpriteName);
			building.sprite.ChangeSprite(first, second);
		}
	}
	[Describe("カメラ/動かす")]
	[SubClass(TutorialInstructionType.CAMERA_MOVE)]
	public class CameraMoveInstruction : TutorialInstruction
	{
		/// <summary>
		/// Target grid position; the camera goes to these coordinates as given, with no building
		/// lookup.
		/// </summary>
		[SerializableField("x")]
		private float m_x;
		[SerializableField("y")]
		private float m_y;
		[SerializableField("zoom")]
		private float m_zoom;
		[SerializableField("duration")]
		private float m_duration;
		[SerializableField("dontWait")]
		private bool m_dontWait;
		public override void Execute(TutorialController controller)
		{
			GridCamera instance = SingletonBehaviour<GridCamera>.Instance;
			// Move and zoom start together with the same duration, so both finish at the same
			// time.
			instance.MoveToGrid(new Vector2(m_x, m_y), m_duration, Methods.easeInOutQuad);
			instance.ZoomTo(m_zoom, m_duration);
		}
		public override IEnumerator Wait()
		{
			// With dontWait set, Wait ends at once and the next step starts while the camera is
			// still moving.
			if (!m_dontWait)
			{
				float startAt = Time.time;
				// Polls Time.time once per frame until the duration has passed; for example, a 1.5
				// second move holds the sequence for about 90 frames at 60 fps.
				while (Time.time - startAt < m_duration)
				{
					yield return 0;
				}
			}
		}
	}
	[SubClass(TutorialInstructionType.CAMERA_MOVE_BUILDING)]
	[Describe("カメラ/建物に動かす")]
	public class CameraMoveBuildingInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;
		[SerializableField("zoom")]
		private float m_zoom;
		[SerializableField("duration")]
		private float m_duration;
		[SerializableField("dontWait")]
		private bool m_dontWait;
		/// <summary>
		/// Offsets in grid cells, added to the building's X and Y so the camera can stop beside the
		/// building, not on it.
		/// </summary>
		[SerializableField("offsetX")]
		private int m_x;
		[SerializableField("offsetY")]
		private int m_y;
		/// <summary>
		/// Set by Execute when no building matches, so that Wait skips its delay when no camera
		/// move was started.
		/// </summary>
		private bool m_notMatch;
		public override void Execute(TutorialController controller)
		{
			// FirstOrDefault is used, so a missing building does not throw; the step is skipped
			// instead.
			Building building = SingletonBehaviour<GridFacade>.Instance.buildings.FirstOrDefault((Building x) => m_matcher.Match(x.buildingModel));
			// Unity's implicit bool conversion is false both for null and for a destroyed object.
			if ((bool)building)
			{
				GridCamera instance = SingletonBehaviour<GridCamera>.Instance;
				// With the building at (10, 4) and offsets (1, -2), the camera targets grid (11,
				// 2).
				instance.MoveToGrid(new Vector2(building.X + m_x, building.Y + m_y), m_duration, Methods.easeInOutQuad);
				instance.ZoomTo(m_zoom, m_duration);
			}
			else
			{
				m_notMatch = true;
			}
		}
		public override IEnumerator Wait()
		{
			// Waits only if a move was started and dontWait is off.
			if (!m_dontWait && !m_notMatch)
			{
				float startAt = Time.time;
				while (Time.time - startAt < m_duration)
				{
					yield return 0;
				}
			}
		}
	}
	[SubClass(TutorialInstructionType.CAMERA_MOVE_SKILL_BUILDING)]
	[Describe("カメラ/特定のスキルを持つ建物に動かす")]
	public class CameraMoveSkillBuildingInstruction : TutorialInstruction
	{
		[SerializableField("skilltype")]
		private PassiveSkillType m_type;
		[SerializableField("zoom")]
		private float m_zoom;
		[SerializableField("duration")]
		private float m_duration;
		[SerializableField("dontWait")]
		private bool m_dontWait;
		[SerializableField("offsetX")]
		private int m_x;
		[SerializableField("offsetY")]
		private int m_y;
		private bool m_notMatch;
		public override void Execute(TutorialController controller)
		{
			// Picks the first building on the grid that has the given passive skill, not one
			// chosen by a matcher.
			Building building = SingletonBehaviour<GridFacade>.Instance.buildings.FirstOrDefault((Building x) => x.buildingModel.HasAnySkill(m_type));
			if ((bool)building)
			{
				GridCamera instance = SingletonBehaviour<GridCamera>.Instance;
				instance.MoveToGrid(new Vector2(building.X + m_x, building.Y + m_y), m_duration, Methods.easeInOutQuad);
				instance.ZoomTo(m_zoom, m_duration);
			}
			else
			{
				m_notMatch = true;
			}
		}
		public override IEnumerator Wait()
		{
			if (!m_dontWait && !m_notMatch)
			{
				float startAt = Time.time;
				while (Time.time - startAt < m_duration)
				{
					yield return 0;
				}
			}
		}
	}
	[Describe("入力/フィールド選択")]
	[SubClass(TutorialInstructionType.INPUT_SELECT_FIELD)]
	public class GridInputSelectFieldInstruction : TutorialInstruction
	{
		[SerializableField("x")]
		private int m_x;
		[SerializableField("y")]
		private int m_y;
		public override void Execute(TutorialController controller)
		{
			// Selects the cell as if the player had tapped it.
			SingletonBehaviour<GridInput>.Instance.SelectField(new global::Grid(m_x, m_y));
		}
	}
	[SubClass(TutorialInstructionType.CAMERA_SHAKE)]
	[Describe("カメラ/ゆらす")]
	public class CameraShakeInstruction : TutorialInstruction
	{
		/// <summary>
		/// Defaults: half a second of shake at power 1, used when the step data leaves them out.
		/// </summary>
		[SerializableField("time")]
		private float m_time = 0.5f;
		[SerializableField("power")]
		private float power = 1f;
		public override void Execute(TutorialController controller)
		{
			GridCamera instance = SingletonBehaviour<GridCamera>.Instance;
			instance.ShakeRandom(m_time, power);
		}
	}
	[SubClass(TutorialInstructionType.VIEW_MODE_ON)]
	[Describe("カメラ/ビューモードON")]
	public class ViewModeOnInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			// The flag is followed by SetDirty so the UI view model refreshes, and the minor UI is
			// closed.
			SingletonBehaviour<BackBuildingViewManager>.Instance.isActive = true;
			GameUI.Instance.viewModel.SetDirty();
			GameUI.Instance.viewModel.CloseMinorUI();
		}
	}
	[SubClass(TutorialInstructionType.VIEW_MODE_OFF)]
	[Describe("カメラ/ビューモードOFF")]
	public class ViewModeOffInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			// Same order as turning the mode on: flag first, then refresh and close the minor UI.
			SingletonBehaviour<BackBuildingViewManager>.Instance.isActive = false;
			GameUI.Instance.viewModel.SetDirty();
			GameUI.Instance.viewModel.CloseMinorUI();
		}
	}
	[Describe("キャラ/作成する")]
	[SubClass(TutorialInstructionType.CREATE_CHARACTER)]
	public class CreateCharacterInstruction : TutorialInstruction
	{
		[SerializableField("character")]
		private MessagePresenter m_character;
		[SerializableField("slot")]
		private int m_slot;
		[SerializableField("x")]
		private float m_x;
		[SerializableField("y")]
		private float m_y;
		[Optional]
		[SerializableField("body")]
		private string m_body;
		[SerializableField("face")]
		[Optional]
		private string m_face;
		[Optional]
		[SerializableField("isRight")]
		private bool m_isRight;
		public CreateCharacterInstruction()
		{
		}
		/// <summary>
		/// Lets other steps build a create step in code, as the fade-in steps do.
		/// </summary>
		public CreateCharacterInstruction(MessagePresenter character, int slot, float x, float y, bool isRight, string body = null)
		{
			m_character = character;
			m_slot = slot;
			m_x = x;
			m_y = y;
			m_isRight = isRight;
			m_body = body;
		}
		public override void Execute(TutorialController controller)
		{
			// The setup runs in a callback once the controller has created the character in the
			// slot.
			controller.CreateCharacter(m_character, m_slot, delegate(Character chara)
			{
				// m_isRight sets both the facing and which side's entrance animation is played
				// below.
				chara.SetDirection(m_isRight);
				chara.SetPosition(new Vector2(m_x, m_y));
				// With no body state given, the character keeps its current motion.
				if (!string.IsNullOrEmpty(m_body))
				{
					chara.motionAnimator.Play(m_body);
				}
				if (m_isRight)
				{
					controller.CharacterAnimateRight(true);
				}
				else
				{
					controller.CharacterAnimate(true);
				}
			});
		}
	}
	[SubClass(TutorialInstructionType.SET_CHARACTER_MOTION)]
	[Describe("キャラ/モーションを設定する")]
	public class SetCharacterMotionInstruction : TutorialInstruction
	{
		[Optional]
		[SerializableField("slot")]
		private int m_slot;
		[Optional]
		[SerializableField("dontSyncMessage", "後続するメッセージに顔を同期しない")]
		private bool m_dontSyncMessage;
		[SerializableField("body", "体のステート名")]
		private string m_body = "Default";
		[Optional]
		[SerializableField("face", "顔のステート名")]
		private string m_face = "EX_Default";
		[Optional]
		[SerializableField("duration", "クロスフェード秒数")]
		private float m_duration = 0.2f;
		public override void Execute(TutorialController controller)
		{
			// Empty state names are replaced with defaults and the field keeps the new value; a
			// null name is not replaced.
			if (m_body == string.Empty)
			{
				m_body = "Default";
			}
			if (m_face == string.Empty)
			{
				m_face = "EX_Default";
			}
			Character character = controller.GetCharacter(m_slot);
			character.motionAnimator.CrossFade(m_body, 0.2f);
			// The face state is played only if the character has an "Expression" animation layer;
			// otherwise the face is left unchanged.
			int? animationLayerIndex = character.GetAnimationLayerIndex("Expression");
			if (animationLayerIndex.HasValue)
			{
				character.motionAnimator.Play(m_face, animationLayerIndex.Value);
			}
		}
	}
	[Describe("キャラ/削除する")]
	[SubClass(TutorialInstructionType.DESTROY_CHARACTER)]
	public class DestroyCharacterInstruction : TutorialInstruction
	{
		[SerializableField("slot")]
		private int m_slot;
		public override void Execute(TutorialController controller)
		{
			controller.DestroyCharacter(m_slot);
		}
	}
	[Describe("キャラ/フェードアウトさせる(チュートリアル専用)")]
	[SubClass(TutorialInstructionType.FADEOUT_PENNY)]
	public class FadeOutPennyInstruction : TutorialInstruction
	{
		[Optional]
		[SerializableField("isRight")]
		private bool m_isRight;
		public override void Execute(TutorialController controller)
		{
			// Plays the same side's animation as the create step, with false in place of true.
			if (m_isRight)
			{
				controller.CharacterAnimateRight(false);
			}
			else
			{
				controller.CharacterAnimate(false);
			}
		}
	}
	[Describe("キャラ/フェードアウトさせ削除する(チュートリアル専用)")]
	[SubClass(TutorialInstructionType.FADEOUT_DESTROY_PENNY)]
	public class FadeOutDestroyInstruction : TutorialInstruction
	{
		[SerializableField("slot")]
		private int m_slot;
		public override void Execute(TutorialController controller)
		{
			// The controller fades the character in the given slot and then removes it.
			controller.FadeoutDestroyAnimate(m_slot);
		}
	}
	[Describe("キャラ/フェードインさせる(チュートリアル専用)")]
	[SubClass(TutorialInstructionType.FADEIN_PENNY)]
	public class FadeInPennyInstruction : TutorialInstruction
	{
		[Optional]
		[SerializableField("isRight")]
		private bool m_isRight;
		[Optional]
		[SerializableField("character")]
		private MessagePresenter m_character;
		public override void Execute(TutorialController controller)
		{
			// Always uses slot 0 and y = -1; x is 0.85 for the right side and -1.25 for the left.
			if (m_isRight)
			{
				new CreateCharacterInstruction(m_character, 0, 0.85f, -1f, m_isRight).Execute(controller);
			}
			else
			{
				new CreateCharacterInstruction(m_character, 0, -1.25f, -1f, m_isRight).Execute(controller);
			}
		}
	}
	[Describe("廃止予定/トークマンをフェードインさせる(チュートリアル専用)")]
	[SubClass(TutorialInstructionType.FADEIN_TALKMAN)]
	public class FadeInTalkmanInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			// Always the TALKMAN presenter in slot 0, facing left, at (-0.7, -1).
			new CreateCharacterInstruction(MessagePresenter.TALKMAN, 0, -0.7f, -1f, false).Execute(controller);
		}
	}
	[SubClass(TutorialInstructionType.SHOW_COIN_EFFECT)]
	[Describe("キャラ/コインエフェクトを出す")]
	public class ShowCoinEffectInstruction : TutorialInstruction
	{
		[SerializableField("slot")]
		private int m_slot;
		[SerializableField("count")]
		private int m_count;
		[SerializableField("x")]
		private int m_x;
		[SerializableField("y")]
		private int m_y;
		public override void Execute(TutorialController controller)
		{
			Character character = controller.GetCharacter(m_slot);
			// The effect starts at the character's transform; count and the (x, y, 0) vector go to
			// the effect controller as given.
			Singleton<ExpStarController>.Instance.AddCoinUIStar(character.transform, m_count, new Vector3(m_x, m_y, 0f));
		}
	}
	[Describe("キャラ/BPエフェクトを出す")]
	[SubClass(TutorialInstructionType.SHOW_BP_EFFECT)]
	public class ShowBattlePointEffectInstruction : TutorialInstruction
	{
		[SerializableField("slot")]
		private int m_slot;
		[SerializableField("count")]
		private int m_count;
		[SerializableField("x")]
		private int m_x;
		[SerializableField("y")]
		private int m_y;
		public override void Execute(TutorialController controller)
		{
			Character character = controller.GetCharacter(m_slot);
			// Same as the coin step, but for battle points.
			Singleton<ExpStarController>.Instance.AddBattlePointUIStar(character.transform, m_count, new Vector3(m_x, m_y, 0f));
		}
	}
	[SubClass(TutorialInstructionType.SHOW_GOLD_EFFECT)]
	[Describe("キャラ/Goldエフェクトを出す")]
	public class ShowGoldPointEffectInstruction : TutorialInstruction
	{
		[SerializableField("slot")]
		private int m_slot;
		[SerializableField("count")]
		private int m_count;
		public override void Execute(TutorialController controller)
		{
			Character character = controller.GetCharacter(m_slot);
			// Unlike the coin and battle point steps, this one passes no position vector.
			Singleton<ExpStarController>.Instance.AddGoldUIStar(character.transform, m_count);
		}
	}
	[SubClass(TutorialInstructionType.CHECK_BUILDING)]
	[Describe("建物/特定の建物が建っていなければCompleteせずにSceneを終了")]
	public class CheckBuildingInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;
		[SerializableField("count")]
		private int m_count;
		public override void Execute(TutorialController controller)
		{
			// Counts only matching buildings whose model is available; for example, with count 2
			// and one such building, the scene is suspended.
			int num = facade.buildings.Count((Building x) => m_matcher.Match(x.buildingModel) && x.buildingModel.available);
			// If no suspend handler is set, a shortfall does nothing and the tutorial goes on.
			if (num < m_count && suspend != null)
			{
				suspend();
			}
		}
	}
	[SubClass(TutorialInstructionType.CONNECT_NEAREST_ROAD)]
	[Describe("廃止予定/近隣の道路に繋げる")]
	public partial class ConnectNearestRoadInstruction : TutorialInstruction
	{
		[SerializableField("from")]
		private Ref m_from;
		[SerializableField("to")]
		private Ref m_to;
		/// <summary>
		/// Handle of the coroutine started in Execute; Wait yields it, so Wait must run after
		/// Execute.
		/// </summary>
		private Coroutine m_current;
		public override void Execute(TutorialController controller)
		{
			// Process runs as a coroutine on the controller, whose MonoBehaviour hosts it.
			m_current = controller.StartCoroutine(Process(controller));
		}
		public override IEnumerator Wait()
		{
			// Yielding a Coroutine makes this Wait resume only after that coroutine has finished.
			yield return m_current;
		}
	}
	[SubClass(TutorialInstructionType.INVOKE_EVENT_PANEL)]
	[Describe("イベントパネル/指定して起動")]
	public class InvokeEventPanelInstruction : TutorialInstruction
	{
		[SerializableField("userId", "ターゲットユーザ")]
		private Ref m_user;
		[SerializableField("panelType", "イベントパネルのタイプ")]
		private EventPanelType m_type;
		public override void Execute(TutorialController controller)
		{
			// The target user is found by the referenced id, the panel yields a list of actions,
			// and each one is run for the current session user.
			foreach (PresidentAction item in Session.current.InvokeEventPanel(Session.current.RetrieveUser(m_user.id), m_type))
			{
				UserActionExecutions.Execute(Session.current.user, item);
			}
		}
	}
	[Describe("フェード/イン")]
	[SubClass(TutorialInstructionType.FADE_IN)]
	public class FadeInInstruction : TutorialInstruction
	{
		/// <summary>
		/// The fade runs in Wait, so it starts only when the sequence begins waiting.
		/// </summary>
		public override void Execute(TutorialController controller)
		{
		}
		public override IEnumerator Wait()
		{
			// Yields the fade routine so the next step waits until the fade-in is done.
			yield return SingletonBehaviour<Fade>.Instance.In();
		}
	}
	[SubClass(TutorialInstructionType.FADE_OUT)]
	[Describe("フェード/アウト")]
	public class FadeOutInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
		}
		public override IEnumerator Wait()
		{
			// Same pattern as fade-in: nothing happens in Execute, and Wait yields the fade-out.
			yield return SingletonBehaviour<Fade>.Instance.Out();
		}
	}
	public abstract class FeatureInstruction : TutorialInstruction
	{
		/// <summary>
		/// Shared by the lock and unlock steps, which differ only in which controller method they
		/// call.
		/// </summary>
		[SerializableField("feature")]
		protected FeatureType m_feature;
	}
	[SubClass(TutorialInstructionType.LOCK_FEATURE)]
	[Describe("システム/ゲームの機能/ロックする")]
	public class LockFeatureInstruction : FeatureInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.LockFeature(m_feature);
		}
	}
	[Describe("システム/ゲームの機能/アンロックする")]
	[SubClass(TutorialInstructionType.UNLOCK_FEATURE)]
	public class UnlockFeatureInstruction : FeatureInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.UnlockFeature(m_feature);
		}
	}
	[Describe("システム/ゲームの機能/全てロックする")]
	[SubClass(TutorialInstructionType.LOCK_ALL_FEATURE)]
	public class LockAllFeatureInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.LockAllFeature();
		}
	}
	[Describe("システム/ゲームの機能/全てアンロックする")]
	[SubClass(TutorialInstructionType.UNLOCK_ALL_FEATURE)]
	public class UnlockAllFeatureInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.UnlockAllFeature();
		}
	}
	[Describe("シーンを完了させる")]
	[SubClass(TutorialInstructionType.SCENE_COMPLETE)]
	public class SceneCompleteInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			UserModel user = Session.current.user;
			// The scene ids are copied into a list first, because the loop removes ids from
			// executingScenes and that would break an enumeration over the live collection.
			List<SceneDef>.Enumerator enumerator = user.executingScenes.Select((int x) => Def<SceneDef>.Get(x)).ToList().GetEnumerator();
			while (enumerator.MoveNext())
			{
				SceneDef current = enumerator.Current;
				// For each scene the id is removed, the user model marks it finished, and
				// FINISH_SCENE is emitted with the scene def.
				user.executingScenes.Remove(current.id);
				user.SceneFinish(current);
				user.Emit(UserModel.EventType.FINISH_SCENE, current);
			}
		}
		public override IEnumerator Wait()
		{
			// Yielding 0 holds the sequence for one frame after the scenes are finished.
			yield return 0;
		}
	}
	[SubClass(TutorialInstructionType.SKIP_TUTORIAL_COMPLETED_TARGET_BUILDING)]
	[Describe("システム/特定の建物が建っていたらチュートリアルを終了させる")]
	public class SkipTutorialCompletedTargetBuildingInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;
		public override void Execute(TutorialController controller)
		{
			UserModel user = Session.current.user;
			// FirstOrDefault: if no building matches, nothing happens and the tutorial continues.
			Building building = facade.buildings.FirstOrDefault((Building x) => m_matcher.Match(x.buildingModel));
			if ((bool)building)
			{
				// Uses the controller singleton, not the passed controller, to clear the tutorial
				// before finishing the scenes.
				SingletonBehaviour<TutorialController>.Instance.ClearTutorial();
				// Same snapshot-then-finish loop as the scene complete step, so every executing
				// scene ends.
				List<SceneDef>.Enumerator enumerator = user.executingScenes.Select((int x) => Def<SceneDef>.Get(x)).ToList().GetEnumerator();
				while (enumerator.MoveNext())
				{
					SceneDef current = enumerator.Current;
					user.executingScenes.Remove(current.id);
					user.SceneFinish(current);
					user.Emit(UserModel.EventType.FINISH_SCENE, current);
				}
			}
		}
		public override IEnumerator Wait()
		{
			// One frame of delay after the skip, as in the scene complete step.
			yield return 0;
		}
	}
}
