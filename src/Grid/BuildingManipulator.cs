using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Grid
{
	/// <summary>
	/// Base of the modes in which the player holds a ghost building over the grid (placing, moving,
	/// taking out of storage). The ghost is a TemporaryBuildingModel with a view and a ground
	/// frame; its placability is checked again whenever the mode requests it.
	/// </summary>
	public abstract class BuildingManipulator : GridManipulator
	{
		/// <summary>Height, in local units, at which the ghost hovers over its cell.</summary>
		public const float HoverHeight = 10f;

		protected TemporaryBuildingModel m_model;
		protected Building m_temporaryBuilding;
		protected FieldRange m_temporaryGround;

		private bool m_updateRequested;
		private readonly List<GridEffect> m_effects = new List<GridEffect>();

		#region setup

		/// <summary>
		/// Makes a new ghost of a building parameter at the middle of the view.
		/// </summary>
		protected void Initialize(BuildingParameterDef param)
		{
			var model = new TemporaryBuildingModel(param);
			var center = gridCamera.centerPos;
			model.pos = new Vector2(Mathf.Round(center.x), Mathf.Round(center.y));

			var building = facade.CreateBuilding(model, BuildingConfig.External);
			building.offset = GetOffset(HoverHeight);

			var prefab = facade.buildingRegionPrefab ?? (Resources.Load("Grid/FieldRange", typeof(FieldRange)) as FieldRange);
			var ground = (FieldRange)Instantiate(prefab);
			ground.Initialize(facade, model, facade.transform);
			ground.Show(model.GetRotatedShape(), false);

			Initialize(model, building, ground);
		}

		/// <summary>Takes over a ghost made by the previous mode.</summary>
		protected void Initialize(TemporaryBuildingModel model, Building temporaryBuilding, FieldRange temporaryGround)
		{
			m_model = model;
			m_temporaryBuilding = temporaryBuilding;
			m_temporaryGround = temporaryGround;
			m_model.OnEvent += HandleModelEvent;
		}

		protected override void EnterImpl()
		{
			base.EnterImpl();
			LockEvent();
		}

		protected override void LeaveImpl()
		{
			if (m_model != null)
			{
				m_model.OnEvent -= HandleModelEvent;
			}
			DismissEffects();
			ShowAllBuildings();
			UnlockEvent();
			base.LeaveImpl();
		}

		/// <summary>Holds back other events (level-up panels and the like) while the mode runs.</summary>
		public virtual void LockEvent()
		{
		}

		public virtual void UnlockEvent()
		{
		}

		/// <summary>
		/// Binds a construct button to a method of this mode by name (the button sends the message
		/// to this object).
		/// </summary>
		protected void InjectHandler(Button button, string handler)
		{
			button.Receiver = gameObject;
			button.Method = handler;
		}

		#endregion

		#region placement

		/// <summary>The model the ghost stands for: itself, or the building being moved.</summary>
		protected virtual IBuildingModel sourceModel
		{
			get { return m_model; }
		}

		protected virtual CheckPlacableResult isPlacable
		{
			get { return facade.IsPlacable(m_model, new List<IBuildingModel> { sourceModel }); }
		}

		/// <summary>Asks for UpdateState in the next Update; many changes in a frame check once.</summary>
		protected void RequestUpdateState()
		{
			m_updateRequested = true;
		}

		/// <summary>Checks placability now and shows it on the ghosts and their ground.</summary>
		protected void UpdateState()
		{
			m_updateRequested = false;
			if (m_model == null) return;

			var placable = (bool)isPlacable;
			SetPlacable(placable);

			var color = placable ? facade.buildingParameters.color.PlacableColor : facade.buildingParameters.color.NotPlacableColor;
			ForEachGround(ground =>
			{
				if (ground) ground.color = color;
			});

			var button = GameUI.Instance != null ? GameUI.Instance.ConstructButton : null;
			if (button != null && button.Attept != null)
			{
				button.Attept.SetEnable(placable);
			}
		}

		public virtual void Update()
		{
			if (m_updateRequested && isActiveState)
			{
				UpdateState();
			}
		}

		private void HandleModelEvent(BuildingModel.Event evt)
		{
			RequestUpdateState();
		}

		protected virtual void SetPlacable(bool flag)
		{
			m_model.SetPlacable(flag);
		}

		/// <summary>
		/// Keeps a position on the land the player may build on, so that the whole footprint stays
		/// inside it.
		/// </summary>
		protected Vector2 ClampPosition(Vector2 pos)
		{
			var user = currentUser;
			if (user == null || user.area == null || m_model == null) return pos;

			var range = user.area.range;
			var shape = m_model.GetRotatedShape();
			var x = Mathf.Clamp(pos.x, range.x, Mathf.Max(range.x, range.maxX - shape.x));
			var y = Mathf.Clamp(pos.y, range.y, Mathf.Max(range.y, range.maxY - shape.y));
			return new Vector2(x, y);
		}

		/// <summary>Offset that lifts a view by height units above its cell.</summary>
		protected Vector3 GetOffset(float height)
		{
			return new Vector3(0f, height, 0f);
		}

		/// <summary>
		/// The free position nearest to the ghost where it may be placed, searched in rings around
		/// it; the ghost's own position when there is none.
		/// </summary>
		protected Vector2 GetPlacablePosition()
		{
			var user = currentUser;
			var start = m_model.pos;
			var range = user.area.range;
			var radius = Mathf.Max(range.width, range.height);
			var saved = m_model.pos;

			try
			{
				for (var r = 0; r <= radius; r++)
				{
					for (var dx = -r; dx <= r; dx++)
					{
						for (var dy = -r; dy <= r; dy++)
						{
							if (Mathf.Abs(dx) != r && Mathf.Abs(dy) != r) continue;
							var candidate = ClampPosition(start + new Vector2(dx, dy));
							m_model.pos = candidate;
							if (isPlacable) return candidate;
						}
					}
				}
			}
			finally
			{
				m_model.pos = saved;
			}
			return start;
		}

		/// <summary>
		/// Drops the ghosts onto the grid: each plays its drop animation and the ground frames hide
		/// when hideGround is set; shake adds the camera shake.
		/// </summary>
		protected void PlayDropAction(bool hideGround, bool shake)
		{
			ForEachModel(x => x.Freeze());
			ForEachBuilding(b =>
			{
				b.offset = Vector2.zero;
				var player = b.animationPlayer;
				if (player != null) player.PlayDropAnimation();
			});
			if (hideGround)
			{
				ForEachGround(g => { if (g) g.gameObject.SetActive(false); });
			}
			if (shake)
			{
				gridCamera.Shake(0.3f);
			}
			Singleton<SoundManager>.Instance.PlaySE("052_e_build_down");
		}

		/// <summary>Removes the ground effects this mode put on the grid.</summary>
		protected void DismissEffects()
		{
			foreach (var effect in m_effects)
			{
				facade.effects.RequestDiscard(effect);
			}
			m_effects.Clear();
			facade.effects.CommitDiscard();
		}

		#endregion

		#region population

		/// <summary>
		/// Change of the owner's population if the ghosts were placed where they stand now.
		/// </summary>
		public int GetPopulationDiff()
		{
			var user = currentUser;
			if (user == null || user.buildings == null || m_model == null) return 0;

			var before = new Population();
			before.Calculate(user, user.buildings);

			var operation = CreateTemporaryOperation();
			operation.Prepare();
			try
			{
				var after = new Population();
				after.Calculate(user, user.buildings);
				return after.currentPeople - before.currentPeople;
			}
			finally
			{
				operation.Dispose();
			}
		}

		/// <summary>The preview change: a move for buildings of the city, a build for a new ghost.</summary>
		protected virtual TemporaryOperation CreateTemporaryOperation()
		{
			var movings = GenerateMovings().ToList();
			if (movings.Any())
			{
				return new MoveTemporaryOperation(currentUser.buildings, currentUser, movings);
			}
			return new BuildTemporaryOperation(currentUser.buildings, currentUser, m_model.buildingParam, m_model.pos, m_model.rotation);
		}

		#endregion

		#region ghosts

		/// <summary>The moves the ghosts stand for: each building of the city that they move.</summary>
		protected virtual IEnumerable<IBuildingMoving> GenerateMovings()
		{
			var source = sourceModel as BuildingModel;
			if (source != null)
			{
				yield return new Moving(source, m_model);
			}
		}

		/// <summary>Each ghost view with the model it stands for.</summary>
		protected virtual IEnumerable<CTuple<Building, IBuildingModel>> GeneratePairs()
		{
			yield return CTuple.Create<Building, IBuildingModel>(m_temporaryBuilding, sourceModel);
		}

		protected virtual void ForEachBuilding(Action<Building> action)
		{
			if (m_temporaryBuilding) action(m_temporaryBuilding);
		}

		protected virtual void ForEachGround(Action<FieldRange> action)
		{
			if (m_temporaryGround) action(m_temporaryGround);
		}

		protected virtual void ForEachModel(Action<TemporaryBuildingModel> action)
		{
			if (m_model != null) action(m_model);
		}

		/// <summary>A building of the city going to where its ghost stands.</summary>
		private class Moving : IBuildingMoving
		{
			private readonly BuildingModel m_source;
			private readonly TemporaryBuildingModel m_ghost;

			public Moving(BuildingModel source, TemporaryBuildingModel ghost)
			{
				m_source = source;
				m_ghost = ghost;
			}

			public BuildingModel source { get { return m_source; } }
			public Vector2 pos { get { return m_ghost.pos; } }
			public bool rotation { get { return m_ghost.rotation; } }
		}

		#endregion
	}
}
