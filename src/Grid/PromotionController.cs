/*
 * Tracks a building's promotion as a state. The state is promoting after PROMOTION_START, an
 * effect state on PROMOTION_COMPLETE, and then none. The effect state lasts m_effectTime seconds,
 * during which the promotion animation plays and the building's area effect is shown. Releasing
 * the handler stops the effect and resets the state.
 */
using System.Collections;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// Follows a building's promotion: while it runs the controller is promoting, and when it
	/// completes the promotion animation plays and the new effect area is shown for a while.
	/// </summary>
	public class PromotionController : BuildingHandler
	{
		[SerializeField] private float m_effectTime = 3f;

		private PromotionControllerStates.State m_state = new PromotionControllerStates.NoneState();
		private Coroutine m_effect;

		public PromotionControllerStates.State currentState { get { return m_state; } }

		public override void Initialize(IBuildingModel model)
		{
			var buildingModel = model as BuildingModel;
			// A building that is already promoting when the view is created starts in the
			// promoting state. Anything else, including a model that is not a BuildingModel,
			// starts in none.
			m_state = buildingModel != null && buildingModel.isPromoting
				? (PromotionControllerStates.State)new PromotionControllerStates.PromotingState()
				: new PromotionControllerStates.NoneState();
		}

		public override bool DispatchMultiple()
		{
			return true;
		}

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			switch (evt.type)
			{
			case BuildingModel.EventType.PROMOTION_START:
				m_state = new PromotionControllerStates.PromotingState();
				break;
			case BuildingModel.EventType.PROMOTION_COMPLETE:
				// A second completion restarts the effect instead of letting two runs switch the
				// area flag.
				if (m_effect != null) StopCoroutine(m_effect);
				// StartCoroutine runs PlayEffect up to its first yield at once, so the state is
				// already EffectState when this returns.
				m_effect = StartCoroutine(PlayEffect());
				break;
			}
		}

		private IEnumerator PlayEffect()
		{
			m_state = new PromotionControllerStates.EffectState();
			var player = building.animationPlayer;
			var animation = parameters.buildingAnimationPlayer.Promotion;
			// A missing player or animation only skips the animation; the area is still shown.
			if (player != null && animation != null) player.Play(animation);
			var area = building.areaEffect;
			if (area != null) area.enableEffect = true;

			// WaitForSeconds counts scaled time, so a lower time scale makes the effect last
			// longer.
			yield return new WaitForSeconds(m_effectTime);

			// The area display is turned off before the state returns to none.
			if (area != null) area.enableEffect = false;
			m_state = new PromotionControllerStates.NoneState();
			m_effect = null;
		}

		protected override void OnReleaseImpl()
		{
			// Stopping the coroutine skips its closing steps, so the handle and state are reset
			// here instead.
			if (m_effect != null) StopCoroutine(m_effect);
			m_effect = null;
			m_state = new PromotionControllerStates.NoneState();
		}
	}
}
