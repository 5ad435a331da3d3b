using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// The window with a mob's message. Closing it with accept takes the message's rewards for
	/// the player (or finishes the cleared mission it is about); either way the mob is told the
	/// window closed.
	/// </summary>
	public class MobMessage : MonoBehaviour
	{
		[SerializeField] private TextSpeechBox m_speech;

		private Mob m_mob;
		private MobMessageModel m_model;
		private bool m_closed;

		public void Setup(Mob mob, MobMessageModel model)
		{
			m_mob = mob;
			m_model = model;
			transform.parent = mob.transform;
			transform.localPosition = new Vector3(0f, 60f, -100f);
			if (m_speech != null && model != null)
			{
				m_speech.SetText(model.message, false, false);
			}
		}

		public void OnClose(bool accept)
		{
			if (m_closed) return;
			m_closed = true;

			var facade = SingletonBehaviour<GridFacade>.Instance;
			if (accept && m_model != null && m_model.rewards != null && m_model.rewards.Count > 0
			    && facade.session.isMyCity && facade.features[FeatureType.COLLECT_MOB].isAvailable)
			{
				facade.loginUser.CollectMob(m_model);
			}
			// The mob of a cleared mission brings it to its end: read, the mission is finished and pays out.
			var missionMessage = m_model as MobMissionMessageModel;
			if (accept && missionMessage != null && missionMessage.mission.isReadyForFinish && facade.session.isMyCity)
			{
				facade.loginUser.FinishMission(missionMessage.mission);
			}

			if (m_mob) m_mob.OnMessageClosed();
			Destroy(gameObject);
		}

		/// <summary>The visit a friend's townsperson invites to (TravelMobMessageState takes it).</summary>
		public void OnTravel()
		{
			Emit(MobController.MobEvent.Type.TRAVEL);
		}

		/// <summary>The match a friend's townsperson challenges to.</summary>
		public void OnChallenge()
		{
			Emit(MobController.MobEvent.Type.CHALLENGE);
		}

		/// <summary>The hunt helper's call to the friends (HuntHelpMobMessageState takes it).</summary>
		public void OnHuntHelp()
		{
			Emit(MobController.MobEvent.Type.HUNT_HELP);
		}

		private void Emit(MobController.MobEvent.Type type)
		{
			if (!m_closed && m_mob) MobController.Instance.Emit(m_mob, type);
		}
	}
}
