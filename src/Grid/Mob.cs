using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Grid
{
	/// <summary>
	/// A townsperson walking the roads of the city. It appears at a building, may carry a message
	/// (a balloon the player taps to read it), and leaves again.
	/// </summary>
	public class Mob : MonoBehaviour, ITapHandler
	{
		/// <summary>
		/// The balloon over a mob with something to say. Opening it shows the message window and
		/// the balloon goes away.
		/// </summary>
		public class Balloon
		{
			private readonly Mob m_mob;

			public Balloon(Mob mob, MobMessageModel model)
			{
				m_mob = mob;
				this.model = model;
				showBalloon = model != null;
			}

			public MobMessageModel model { get; private set; }

			public bool showBalloon { get; private set; }

			public void OnBalloon()
			{
				if (!showBalloon) return;
				showBalloon = false;
				m_mob.UpdateBalloon();
				m_mob.OpenMessage(model);
			}
		}

		[SerializeField] private GameObject m_balloonObject;
		[SerializeField] private MobMessage m_messagePrefab;
		[SerializeField] private float m_stayTime = 5f;

		private AssetRequester m_requester;
		private GameObject m_model;
		private float m_spawnedAt;
		private Coroutine m_walk;
		private bool m_hidden;
		private bool m_destroying;
		private RoadDrivePath m_path;
		private RoadDrivePath m_previous;

		public MobDef def { get; private set; }
		public MissionModel mission { get; private set; }
		public BuildingModel building { get; private set; }

		/// <summary>The mob itself; the message and mission are reached through it.</summary>
		public Mob mob { get { return this; } }

		/// <summary>Seconds since the mob appeared.</summary>
		public float duration { get { return Time.time - m_spawnedAt; } }

		public Balloon message { get; private set; }

		/// <summary>The message window while it is open.</summary>
		public MobMessage mobMessage { get; private set; }

		/// <summary>The road point the mob is on or walking to; null while it is not on a road.</summary>
		public IMobPath CurrentPath { get { return m_path; } }

		bool ITapHandler.RespondTo()
		{
			return !m_destroying && !m_hidden;
		}

		/// <summary>
		/// Loads the mob's character; onComplete tells whether that worked. With a mission the
		/// mission's message is carried, otherwise one of the mob's own messages.
		/// </summary>
		public void Initialize(MobDef def, BuildingModel building, MissionModel mission, int index, Action<bool> onComplete)
		{
			this.def = def;
			this.building = building;
			this.mission = mission;
			m_spawnedAt = Time.time;

			MobMessageModel model = null;
			if (mission != null && mission.missionMessage != null)
			{
				model = mission.missionMessage;
			}
			else if (def.mobMessages != null)
			{
				var user = SingletonBehaviour<GridFacade>.Instance.currentUser;
				var valid = def.mobMessages.Where(m => m.IsValid(user)).ToList();
				if (valid.Any()) model = valid[index % valid.Count];
			}
			message = new Balloon(this, model);

			LoadModel(onComplete);
		}

		public void InitializeForGacha(MobDef def, Action<bool> onComplete)
		{
			this.def = def;
			m_spawnedAt = Time.time;
			message = new Balloon(this, null);
			LoadModel(onComplete);
		}

		private void LoadModel(Action<bool> onComplete)
		{
			if (m_requester != null) m_requester.Dispose();
			m_requester = new AssetRequester(LoadingPriority.HIGH);
			m_requester.OnUpdateHolder += holder =>
			{
				if (!this) return;
				if (holder.asset == null)
				{
					onComplete.SafeInvoke(false);
					return;
				}
				if (m_model != null) UnityEngine.Object.Destroy(m_model);
				m_model = (GameObject)Instantiate(holder.asset);
				m_model.transform.parent = transform;
				m_model.transform.localPosition = Vector3.zero;
				m_model.transform.localScale = Vector3.one * (def.scale > 0 ? def.scale / 100f : 1f);
				Roate(0f);
				UpdateBalloon();
				onComplete.SafeInvoke(true);
			};
			m_requester.asset = AssetLocation.PrefabBundle("MapCharacter", def.fileName, LoadingPriority.HIGH);
		}

		#region walking

		/// <summary>Starts walking from the building the mob appeared at, along the roads next to it.</summary>
		public void Move()
		{
			gameObject.SetActive(!m_hidden);
			var start = building != null ? building.neighboringRoads.FirstOrDefault() : null;
			if (start == null)
			{
				m_path = null;
				return;
			}
			m_path = new RoadDrivePath(GridFacade.GridToWorld(start.pos), RoadDrivePath.RoadwayPoint.BOTTOMLEFT);
			transform.position = m_path.GetPosition();
			if (m_walk != null) StopCoroutine(m_walk);
			m_walk = StartCoroutine(Walk());
		}

		private IEnumerator Walk()
		{
			// The mob stays at its building for a while before it sets off, and while it talks.
			while (IsStaying(building) || message.showBalloon || mobMessage != null)
			{
				yield return null;
			}
			var speed = Mathf.Max(1, def.speed);
			while (m_path != null && !m_destroying)
			{
				var candidates = m_path.NearPath().Cast<RoadDrivePath>().Where(p => m_previous == null || !p.Equals(m_previous)).ToList();
				if (!candidates.Any()) candidates = m_path.NearPath().Cast<RoadDrivePath>().ToList();
				if (!candidates.Any()) break;

				var next = candidates[UnityEngine.Random.Range(0, candidates.Count)];
				Roate(m_path.GetAngle(next));
				var from = m_path.GetPosition();
				var to = next.GetPosition();
				var time = Vector3.Distance(from, to) / speed;
				var startAt = Time.time;
				while (Time.time - startAt < time)
				{
					transform.position = Vector3.Lerp(from, to, (Time.time - startAt) / time);
					yield return null;
				}
				transform.position = to;
				m_previous = m_path;
				m_path = next;
			}
			m_walk = null;
		}

		/// <summary>Whether the mob is still at a building it appeared at.</summary>
		public bool IsStaying(BuildingModel target)
		{
			return target != null && building == target && !m_destroying && duration < m_stayTime;
		}

		/// <summary>Turns the character to a heading on the grid, in degrees.</summary>
		public void Roate(float degree)
		{
			if (m_model == null) return;
			m_model.transform.localRotation = Quaternion.identity;
			m_model.transform.Rotate(-30f, 0f, 0f);
			m_model.transform.Rotate(0f, 45f + degree, 0f);
		}

		#endregion

		#region show

		public void Show()
		{
			m_hidden = false;
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			m_hidden = true;
			gameObject.SetActive(false);
		}

		/// <summary>The mob leaves: at once, or after fading out.</summary>
		public void Destroy(bool immediate)
		{
			m_destroying = true;
			if (mobMessage != null) mobMessage.OnClose(false);
			if (m_requester != null)
			{
				m_requester.Dispose();
				m_requester = null;
			}
			if (immediate || !gameObject.activeInHierarchy)
			{
				UnityEngine.Object.Destroy(gameObject);
				return;
			}
			StartCoroutine(FadeOut());
		}

		private IEnumerator FadeOut()
		{
			var renderers = GetComponentsInChildren<Renderer>();
			var startAt = Time.time;
			while (Time.time - startAt < 0.5f)
			{
				var a = 1f - (Time.time - startAt) / 0.5f;
				foreach (var r in renderers)
				{
					if (r) r.material.color = new Color(1f, 1f, 1f, a);
				}
				yield return null;
			}
			UnityEngine.Object.Destroy(gameObject);
		}

		#endregion

		#region message

		/// <summary>
		/// A tap opens the balloon when there is one, and a tap on the open message means it was read; otherwise
		/// the mob only reacts.
		/// </summary>
		public void Tap()
		{
			if (mobMessage != null)
			{
				mobMessage.OnClose(true);
				return;
			}
			if (message != null && message.showBalloon)
			{
				message.OnBalloon();
				return;
			}
			if (!string.IsNullOrEmpty(def.soundFile) && SingletonBehaviour<GridFacade>.Instance.isSEPermitted)
			{
				Singleton<SoundManager>.Instance.PlaySE(def.soundFile);
			}
			MobController.Instance.Emit(this, MobController.MobEvent.Type.TAP);
		}

		private void UpdateBalloon()
		{
			if (m_balloonObject != null) m_balloonObject.SetActive(message != null && message.showBalloon);
		}

		private void OpenMessage(MobMessageModel model)
		{
			var prefab = m_messagePrefab ?? (Resources.Load("UI/MobMessage", typeof(MobMessage)) as MobMessage);
			if (prefab != null)
			{
				mobMessage = (MobMessage)Instantiate(prefab);
				mobMessage.Setup(this, model);
			}
			MobController.Instance.Emit(this, MobController.MobEvent.Type.OPEN_BALLOON);
		}

		/// <summary>The message window closed (MobMessage.OnClose).</summary>
		internal void OnMessageClosed()
		{
			mobMessage = null;
			MobController.Instance.Emit(this, MobController.MobEvent.Type.CLOSE_BALLOON);
		}

		#endregion

		private void OnDestroy()
		{
			if (m_requester != null) m_requester.Dispose();
		}
	}
}
