using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President
{
	/// <summary>
	/// Attacks on a rival city: it puts the attacker the player picked where the player taps, keeps
	/// a view for every attacker of the session, and sums up what the attack has done so far.
	/// </summary>
	public class AttackerController : global::Singleton<AttackerController>
	{
		/// <summary>Items the attackers can still take from the rival's buildings, per item.</summary>
		public class CollectableItem
		{
			public ItemDef item;
			public SpriteRepresentation icon;
			public int count;
		}

		[SerializeField] private Attacker m_attackerPrefab;

		private readonly Dictionary<AttackerModel, Attacker> m_views = new Dictionary<AttackerModel, Attacker>();
		private readonly Dictionary<int, CollectableItem> m_collectableItems = new Dictionary<int, CollectableItem>();
		private GroundEffect m_holdMarker;

		/// <summary>Hit points the rival's buildings have lost.</summary>
		public int totalDamage { get; private set; }

		/// <summary>Coins the attackers can still take.</summary>
		public int collectableCoins { get; private set; }

		public Dictionary<int, CollectableItem> collectableItems { get { return m_collectableItems; } }

		/// <summary>How many times the player has retried the attack on this rival.</summary>
		public int attackRetryCount { get; set; }

		private GridFacade facade { get { return SingletonBehaviour<GridFacade>.Instance; } }

		/// <summary>
		/// The player attacks the city's owner (session.self): the attacker the player selected is
		/// put at a grid position, aimed at the nearest building of the owner. Nothing happens when
		/// no attacker is selected or none is left.
		/// </summary>
		public void Create(UserModel player, Vector2 grid)
		{
			RemoveHoldMarker();

			var session = Session.current;
			if (session == null || !session.isRivalCity || player == null) return;
			var target = session.self;

			var selector = GameUI.Instance.AttackerSelector;
			var selected = selector != null ? selector.GetSelectedAttacker() : null;
			if (selected == null) return;

			var item = selected.Value;
			if (player.items.GetCount(item) <= 0)
			{
				Singleton<SoundManager>.Instance.PlaySE("003_tap_error");
				return;
			}

			var building = FindTarget(session, target, grid);
			if (building == null) return;

			var level = player.GetAttackerLevel(item.attacker.Reference);
			player.PutAttacker(item, level != null ? level.level : 1, grid, building);
		}

		/// <summary>Marks the cell an attacker held under the finger would land on.</summary>
		public void MoveHoldingAttacker(Vector2 grid)
		{
			var cell = new Vector2(Mathf.Round(grid.x), Mathf.Round(grid.y));
			if (m_holdMarker == null)
			{
				m_holdMarker = facade.effects.Acquire<GroundEffect>(GridEffects.Type.GROUND_EFFECT);
				m_holdMarker.color = new Color(1f, 0.3f, 0.3f, 0.6f);
			}
			m_holdMarker.Set(cell, GridEffect.Rotation.NONE);
		}

		/// <summary>Ends the attack on the grid: every attacker view goes and the sums are reset.</summary>
		public void CleanUp()
		{
			RemoveHoldMarker();
			foreach (var view in m_views.Values)
			{
				if (view) view.Destroy(true);
			}
			m_views.Clear();
			m_collectableItems.Clear();
			totalDamage = 0;
			collectableCoins = 0;
		}

		/// <summary>Draws an attacker's model with the attackers' shader.</summary>
		public void SetAttackerMaterial(GameObject model)
		{
			var shader = MobController.Instance != null ? MobController.Instance.AttackerShader : null;
			if (shader == null || model == null) return;
			foreach (var renderer in model.GetComponentsInChildren<Renderer>(true))
			{
				foreach (var material in renderer.materials)
				{
					material.shader = shader;
				}
			}
		}

		/// <summary>Sums up the damage done and what can still be taken from the rival's buildings.</summary>
		public void UpdateAllUI()
		{
			var session = Session.current;
			m_collectableItems.Clear();
			totalDamage = 0;
			collectableCoins = 0;
			if (session == null || session.self == null) return;

			foreach (var building in session.buildings.Where(b => session.self.IsOwnerOf(b)))
			{
				var maxHp = building.buildingParam.hp;
				if (maxHp <= 0) continue;
				var hp = Mathf.Max(building.hp, 0);
				totalDamage += maxHp - hp;
				collectableCoins += (int)(building.GetCollectableCoinsByAttack() * hp / maxHp);

				if (building.HasGenerateItem())
				{
					var generate = building.GetGenerateItem();
					var count = (int)(generate.count * hp / maxHp);
					if (count <= 0) continue;
					CollectableItem entry;
					if (!m_collectableItems.TryGetValue(generate.item.id, out entry))
					{
						entry = new CollectableItem { item = generate.item, icon = generate.item.icon };
						m_collectableItems[generate.item.id] = entry;
					}
					entry.count += count;
				}
			}
		}

		private void LateUpdate()
		{
			SyncViews();
		}

		/// <summary>Keeps one view per attacker of the session.</summary>
		private void SyncViews()
		{
			var session = Session.current;
			var models = session != null && session.attackers != null ? new HashSet<AttackerModel>(session.attackers) : new HashSet<AttackerModel>();

			foreach (var pair in m_views.Where(x => !models.Contains(x.Key)).ToList())
			{
				m_views.Remove(pair.Key);
				if (pair.Value) pair.Value.Remove();
			}

			foreach (var model in models)
			{
				if (m_views.ContainsKey(model)) continue;
				var view = CreateView(model, session);
				if (view != null) m_views[model] = view;
			}
		}

		private Attacker CreateView(AttackerModel model, Session session)
		{
			var prefab = m_attackerPrefab ?? (Resources.Load("Grid/Attacker", typeof(Attacker)) as Attacker);
			if (prefab == null) return null;

			var view = (Attacker)Instantiate(prefab);
			view.transform.parent = facade.transform;
			var owner = model.owner.GetValue(session) ?? session.user;
			view.Initialize(model, owner, loaded =>
			{
				if (loaded && view) view.Appear();
			});
			return view;
		}

		private static BuildingModel FindTarget(Session session, UserModel owner, Vector2 grid)
		{
			return session.buildings
				.Where(b => owner.IsOwnerOf(b) && b.hp > 0)
				.OrderBy(b => (b.pos + (b.GetRotatedShape() - Vector2.one) * 0.5f - grid).sqrMagnitude)
				.FirstOrDefault();
		}

		private void RemoveHoldMarker()
		{
			if (m_holdMarker == null) return;
			facade.effects.RequestDiscard(m_holdMarker);
			facade.effects.CommitDiscard();
			m_holdMarker = null;
		}
	}
}
