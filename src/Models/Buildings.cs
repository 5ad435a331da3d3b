using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// The buildings of a city. A building in the list is also managed: filed in the map of the
	/// cells it stands on, which placement and GetAt read. Moving or changing a building goes
	/// through Modify, which takes it out of the map and files it again when the change is done,
	/// then updates the resources and tells the listeners. The per-user views (userBuildings,
	/// teamBuildings, ...) are worked out from the list when they are read.
	/// </summary>
	public class Buildings : CollectionManager<BuildingModel>, IDisposable
	{
		public class Event
		{
			public Event(EventType type, BuildingModel model, object param = null)
			{
				this.type = type;
				this.model = model;
				this.param = param;
			}

			public EventType type { get; private set; }
			public BuildingModel model { get; private set; }
			public object param { get; private set; }

			public override string ToString()
			{
				return string.Format("{0}, {1}", type, model);
			}
		}

		public enum EventType
		{
			ADD,
			DELETE,
			MODIFY,
			DAMAGE,
			COMPLETE,
			PROMOTION_START,
			PROMOTION_COMPLETE,
			CHANGE_OWNER,
			LEFT,
			CHANGE_LEVELUP_SETTING,
			EVENT_PANEL,
		}

		/// <summary>
		/// The building standing on each cell.
		/// </summary>
		public class CollisionMap
		{
			readonly Dictionary<long, BuildingModel> m_cells = new Dictionary<long, BuildingModel>();

			static long Key(int x, int y)
			{
				return ((long)x << 32) ^ (uint)y;
			}

			public BuildingModel Get(Vector2 pos)
			{
				return Get(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y));
			}

			public BuildingModel Get(int x, int y)
			{
				BuildingModel model;
				return m_cells.TryGetValue(Key(x, y), out model) ? model : null;
			}

			internal void Put(BuildingModel model)
			{
				foreach (var cell in model.GetArea())
				{
					m_cells[Key((int)cell.x, (int)cell.y)] = model;
				}
			}

			internal void Take(BuildingModel model)
			{
				foreach (var key in m_cells.Where(x => x.Value == model).Select(x => x.Key).ToList())
				{
					m_cells.Remove(key);
				}
			}

			internal void Clear()
			{
				m_cells.Clear();
			}
		}

		/// <summary>
		/// The buildings of one user (or team), looked up by the user as a UserModel, a Users.Ref or
		/// an id.
		/// </summary>
		public class UserIndexer : IUserResolvable
		{
			readonly Buildings m_buildings;
			readonly Func<BuildingModel, int, bool> m_filter;

			public UserIndexer(Buildings buildings, Func<BuildingModel, int, bool> filter)
			{
				m_buildings = buildings;
				m_filter = filter;
			}

			public List<BuildingModel> this[Users.Ref user]
			{
				get { return user == null ? new List<BuildingModel>() : this[user.id]; }
			}

			public List<BuildingModel> this[UserModel user]
			{
				get { return user == null ? new List<BuildingModel>() : this[user.id]; }
			}

			public List<BuildingModel> this[int userId]
			{
				get { return m_buildings.Where(x => m_filter(x, userId)).ToList(); }
			}

			/// <summary>
			/// The buildings of every user.
			/// </summary>
			public List<BuildingModel> GetAll()
			{
				return m_buildings.Where(x => x.user != null && m_filter(x, x.user.id)).ToList();
			}

			// The lists are worked out when read, so there is nothing to keep up to date.
			public void Add(BuildingModel model) { }
			public void Remove(BuildingModel model) { }
			public void Dispose() { }
		}

		/// <summary>
		/// Buildings of one user or team, by building type.
		/// </summary>
		public class TypeIndex
		{
			readonly List<BuildingModel> m_buildings;

			public TypeIndex(IEnumerable<BuildingModel> buildings)
			{
				m_buildings = buildings.ToList();
			}

			public IEnumerable<BuildingModel> Get(IEnumerable<BuildingTypeDef> types)
			{
				var set = new HashSet<BuildingTypeDef>(types);
				return m_buildings.Where(x => set.Contains(x.def.type)).ToList();
			}
		}

		/// <summary>
		/// How many buildings of each kind a user owns.
		/// </summary>
		public class Counter
		{
			readonly List<BuildingModel> m_buildings;

			public Counter(IEnumerable<BuildingModel> buildings)
			{
				m_buildings = buildings.ToList();
			}

			public int Count(BuildingDef def)
			{
				return m_buildings.Count(x => x.def == def);
			}
		}

		/// <summary>
		/// What the flags of a user show.
		/// </summary>
		public class Overview
		{
			public Overview(IEnumerable<BuildingModel> buildings)
			{
				flagCount = buildings.Count(x => x.def.isFlag && x.completed);
			}

			public int flagCount { get; private set; }
		}

		/// <summary>
		/// The buildings a user or team may attack.
		/// </summary>
		public class Attackables
		{
			readonly List<BuildingModel> m_buildings;

			public Attackables(IEnumerable<BuildingModel> buildings)
			{
				m_buildings = buildings.Where(x => x.completed && x.hp > 0).ToList();
			}

			/// <summary>
			/// True when one of the attackers can attack one of the buildings.
			/// </summary>
			public bool HasAttackableBuildings(IEnumerable<AttackerDef> attackers)
			{
				var types = new HashSet<AttackerAttackableTypes>(attackers.Where(x => x != null).SelectMany(x => x.attackableBuildingTypes));
				return m_buildings.Any(x => types.Contains(x.GetAttackableType()));
			}

			public bool HasAttackableBuildings(AttackerAttackableTypes type)
			{
				return m_buildings.Any(x => x.GetAttackableType() == type);
			}
		}

		/// <summary>
		/// attackables[team] gives the team's own buildings that can be attacked; attackables[user]
		/// gives the buildings the user can attack: those of every other user and team.
		/// </summary>
		public class AttackableIndexer
		{
			readonly Buildings m_buildings;

			public AttackableIndexer(Buildings buildings)
			{
				m_buildings = buildings;
			}

			public Attackables this[IHasTeamId team]
			{
				get { return new Attackables(m_buildings.Where(x => x.user != null && IsInTeam(x.user, team))); }
			}

			public Attackables this[UserModel user]
			{
				get { return new Attackables(m_buildings.Where(x => x.user != null && x.user.id != 0 && !x.user.IsSameUserOrTeam(user))); }
			}

			static bool IsInTeam(Users.Ref owner, IHasTeamId team)
			{
				if (team == null) return false;
				var teamModel = Session.current.teams.Get(team);
				return teamModel != null ? owner.IsSameTeam(teamModel) : false;
			}
		}

		/// <summary>
		/// A view of one user (or team) built when it is read: indexer[user] gives T.
		/// </summary>
		public class ViewIndexer<T>
		{
			readonly Func<int, T> m_create;

			public ViewIndexer(Func<int, T> create)
			{
				m_create = create;
			}

			public T this[Users.Ref user]
			{
				get { return m_create(user == null ? 0 : user.id); }
			}

			public T this[UserModel user]
			{
				get { return m_create(user == null ? 0 : user.id); }
			}

			public T this[IHasTeamId team]
			{
				get
				{
					var teamModel = team as TeamModel ?? Session.current.teams.Get(team);
					var id = teamModel != null && teamModel.users.Count > 0 ? teamModel.users[0].id : 0;
					return m_create(id);
				}
			}
		}

		/// <summary>
		/// The limit count of each building group, for the buying limits: how many buildings count
		/// against the group's limit.
		/// </summary>
		public class CostCounter
		{
			readonly IEnumerable<KeyValuePair<BuildingDef, int>> m_entries;

			/// <summary>
			/// Each entry is a building and how many of it there are.
			/// </summary>
			public CostCounter(IEnumerable<KeyValuePair<BuildingDef, int>> entries)
			{
				m_entries = entries;
			}

			/// <summary>
			/// The buildings of the building's group (of the same building when it has no group).
			/// </summary>
			public int GetCurrent(IHasBuildingDef building)
			{
				var group = building.GetGroup();
				if (group == null)
				{
					return m_entries.Where(x => x.Key == building.def).Sum(x => x.Value);
				}
				return m_entries.Where(x => x.Key != null && x.Key.GetGroup() == group).Sum(x => x.Value);
			}
		}

		/// <summary>
		/// The themes of the buildings.
		/// </summary>
		public class ThemeCounter
		{
			readonly Buildings m_buildings;

			public ThemeCounter(Buildings buildings)
			{
				m_buildings = buildings;
			}

			public IEnumerable<ThemeDef> themes
			{
				get { return m_buildings.Where(x => x.def.theme != null).Select(x => x.def.theme).Distinct().OrderBy(x => x.id).ToList(); }
			}
		}

		/// <summary>
		/// Counts the buildings that pass a test, by building.
		/// </summary>
		public class BuildingCounter
		{
			readonly Buildings m_buildings;
			readonly Func<BuildingModel, bool> m_filter;

			public BuildingCounter(Buildings buildings, Func<BuildingModel, bool> filter)
			{
				m_buildings = buildings;
				m_filter = filter;
			}

			public int Count(BuildingDef def)
			{
				return m_buildings.Count(x => x.def == def && m_filter(x));
			}
		}

		readonly HashSet<BuildingModel> m_managed = new HashSet<BuildingModel>();
		readonly CollisionMap m_collisionMap = new CollisionMap();
		readonly Dictionary<string, bool> m_storedPower = new Dictionary<string, bool>();
		readonly Dictionary<string, bool> m_storedWater = new Dictionary<string, bool>();
		IGroundInformationProvider m_groundInfo;
		int m_dontDispatch;
		bool m_disposed;

		public event Action<Event> OnEvent = delegate { };

		public Buildings()
		{
			CreateIndexers();
		}

		public Buildings(IEnumerable<BuildingModel> models)
		{
			CreateIndexers();
			dontUpdateResourcesAutomatically = true;
			foreach (var model in models)
			{
				AddWeak(model);
				Manage(model);
			}
			dontUpdateResourcesAutomatically = false;
		}

		void CreateIndexers()
		{
			userBuildings = new UserIndexer(this, (x, id) => x.user != null && x.user.id == id);
			teamBuildings = new UserIndexer(this, IsOfTeam);
			populationBuildings = new UserIndexer(this, (x, id) => IsOf(x, id) && x.ReceivePeople());
			incompleteBuildings = new UserIndexer(this, (x, id) => IsOf(x, id) && !x.completed);
			generatingBuildings = new UserIndexer(this, (x, id) => IsOf(x, id) && x.isGenerateItem);
			producingBuildings = new UserIndexer(this, (x, id) => IsOf(x, id) && x.isProducer);
			activeSkillBuildings = new UserIndexer(this, (x, id) => IsOf(x, id) && x.HasActiveSkill());
			promotingBuildings = new UserIndexer(this, (x, id) => IsOf(x, id) && x.isPromoting);
			buyoutSuppliers = new UserIndexer(this, (x, id) => IsOf(x, id) && x.def.isBuyoutSupplier);
			areaItemEffectivePassiveSkills = new UserIndexer(this, (x, id) => IsOf(x, id)
				&& x.def.passiveSkills != null && x.def.passiveSkills.OfType<Skills.AreaItemEffectivePassiveSkill>().Any());
			attackables = new AttackableIndexer(this);
			overview = new ViewIndexer<Overview>(id => new Overview(this.Where(x => IsOf(x, id))));
			userBuildingCount = new ViewIndexer<Counter>(id => new Counter(this.Where(x => IsOf(x, id))));
			userBuildingTypes = new ViewIndexer<TypeIndex>(id => new TypeIndex(this.Where(x => IsOf(x, id))));
			teamBuildingTypes = new ViewIndexer<TypeIndex>(id => new TypeIndex(this.Where(x => IsOfTeam(x, id))));
			cost = new ViewIndexer<CostCounter>(id => new CostCounter(this.Where(x => IsOf(x, id) && !(x is BlankBuildingModel))
				.Select(x => new KeyValuePair<BuildingDef, int>(x.def, 1)).ToList()));
			completedBuildingsCounter = new BuildingCounter(this, x => x.completed);
			uncompletedBuildingsCounter = new BuildingCounter(this, x => !x.completed);
			themeCounter = new ThemeCounter(this);
		}

		static bool IsOf(BuildingModel model, int userId)
		{
			return model.user != null && model.user.id == userId;
		}

		/// <summary>
		/// Owned by the user or, in a team match, by a teammate.
		/// </summary>
		static bool IsOfTeam(BuildingModel model, int userId)
		{
			if (IsOf(model, userId)) return true;
			if (model.user == null || Session.current == null || !Session.current.isTeamMulti) return false;
			return model.user.IsSameUserOrTeam(new Users.Ref(userId));
		}

		#region Views

		public UserIndexer userBuildings { get; private set; }
		public UserIndexer teamBuildings { get; private set; }
		public UserIndexer populationBuildings { get; private set; }
		public UserIndexer incompleteBuildings { get; private set; }
		public UserIndexer generatingBuildings { get; private set; }
		public UserIndexer producingBuildings { get; private set; }
		public UserIndexer activeSkillBuildings { get; private set; }
		public UserIndexer promotingBuildings { get; private set; }
		public UserIndexer buyoutSuppliers { get; private set; }
		public UserIndexer areaItemEffectivePassiveSkills { get; private set; }
		public AttackableIndexer attackables { get; private set; }
		public ViewIndexer<Overview> overview { get; private set; }
		public ViewIndexer<Counter> userBuildingCount { get; private set; }
		public ViewIndexer<TypeIndex> userBuildingTypes { get; private set; }
		public ViewIndexer<TypeIndex> teamBuildingTypes { get; private set; }
		public ViewIndexer<CostCounter> cost { get; private set; }
		public BuildingCounter completedBuildingsCounter { get; private set; }
		public BuildingCounter uncompletedBuildingsCounter { get; private set; }
		public ThemeCounter themeCounter { get; private set; }

		public CollisionMap collisionMap
		{
			get { return m_collisionMap; }
		}

		/// <summary>
		/// The land the session user may build on.
		/// </summary>
		public RectArea buildableArea
		{
			get
			{
				var user = Session.current != null ? Session.current.user : null;
				return user != null && user.area != null ? user.area.GenerateBuildableArea() : RectArea.Empty;
			}
		}

		/// <summary>
		/// What lies under the cells of the city (land or river).
		/// </summary>
		public IGroundInformationProvider groundInfo
		{
			get { return m_groundInfo; }
		}

		public void SetGroundInfo(IGroundInformationProvider provider)
		{
			m_groundInfo = provider;
		}

		public IEnumerable<BuildingModel> Own(UserModel user)
		{
			return this.Where(x => x.IsOwned(user));
		}

		public IEnumerable<BuildingModel> Gets(BuildingDef def)
		{
			return this.Where(x => x.def == def);
		}

		public IEnumerable<BuildingModel> GetHead()
		{
			return this.Where(x => x.IsHead());
		}

		public IEnumerable<BuildingModel> HasHappening()
		{
			return this.Where(x => x.hasHappening);
		}

		/// <summary>
		/// Every building def that stands in the city, once.
		/// </summary>
		public IEnumerable<BuildingDef> GetUniqueBuildings()
		{
			return this.Select(x => x.def).Distinct();
		}

		public BuildingModel GetAt(Vector2 pos)
		{
			return m_collisionMap.Get(pos);
		}

		public BuildingModel GetAt(int x, int y)
		{
			return m_collisionMap.Get(x, y);
		}

		/// <summary>
		/// The buildings that would touch the building placed at pos: those standing on its cells and
		/// those its effect reaches or that reach it.
		/// </summary>
		public IEnumerable<BuildingModel> GetAffectedBuildings(IBuildingModel building, Vector2 pos, bool rotation)
		{
			var area = new RectArea(pos, building.buildingParam.GetShape(rotation));
			var range = building.buildingParam.GetEffectRange();
			var effectArea = RectArea.FromMinMax(area.ToMinMax()[0] - (int)range.x, area.ToMinMax()[1] - (int)range.y,
				area.ToMinMax()[2] + (int)range.x, area.ToMinMax()[3] + (int)range.y);
			return this.Where(x => x != building && (effectArea.IsCollided(x.GetArea()) || x.GetEffectArea().IsCollided(area))).ToList();
		}

		/// <summary>
		/// The buildings of the user in the area that a meteorite breaks: what stands there and can
		/// be broken.
		/// </summary>
		public IEnumerable<SetBuildingAbility> GetBrokenBuildings(Session session, RectArea area)
		{
			return this.Where(x => x.completed && !x.IsHead() && !(x is BlankBuildingModel) && x.GetArea().IsCollided(area))
				.Select(x => new SetBuildingAbility(x.Reference(), HashGenerator.defaultGenerator.Generate()))
				.ToList();
		}

		/// <summary>
		/// Buildings lacking electricity.
		/// </summary>
		public IEnumerable<BuildingModel> GetShortPowerBuildings()
		{
			return this.Where(x => x.completed && x.RequireElectricity() && !x.powerSupplied);
		}

		public IEnumerable<BuildingModel> GetShortWaterBuildings()
		{
			return this.Where(x => x.completed && x.RequireWater() && !x.waterSupplied);
		}

		public IEnumerable<BuildingModel> GetShortPowerConnectedToRoadBuildings()
		{
			return GetShortPowerBuildings().Where(x => x.isConnectedToRoad);
		}

		public IEnumerable<BuildingModel> GetShortWaterConnectedToRoadBuildings()
		{
			return GetShortWaterBuildings().Where(x => x.isConnectedToRoad);
		}

		/// <summary>
		/// Whether the waterway may be taken away: not while a building that needs water reaches
		/// water through it alone.
		/// </summary>
		public CheckPlacableResult IsRemovable(BuildingModel waterway)
		{
			var around = waterway.GetArea().GetExpandedArea(1);
			foreach (var building in this.Where(x => x != waterway && x.RequireWater() && x.GetArea().IsCollided(around)))
			{
				var others = building.neighboringRoads.Where(x => x != waterway && x.isWaterway);
				if (!others.Any())
				{
					return new CheckPlacableResult(false, false, false, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_WATERWAY, null);
				}
			}
			return CheckPlacableResult.Succeeded;
		}

		#endregion

		#region Adding and removing

		/// <summary>
		/// Puts the building in the list only: it is not filed on the map and nobody is told.
		/// </summary>
		public void AddWeak(BuildingModel model)
		{
			if (!Contains(model))
			{
				Insert(model);
			}
		}

		public void RemoveWeak(BuildingModel model)
		{
			Delete(model);
		}

		/// <summary>
		/// Files the building on the map of cells.
		/// </summary>
		public void Manage(BuildingModel model)
		{
			if (m_managed.Add(model))
			{
				m_collisionMap.Put(model);
			}
			UpdateResourcesAutomatically();
		}

		public void Unmanage(BuildingModel model)
		{
			if (m_managed.Remove(model))
			{
				m_collisionMap.Take(model);
				// Buildings the removed one covered come back on the map.
				foreach (var other in m_managed.Where(x => x.GetArea().IsCollided(model.GetArea())).ToList())
				{
					m_collisionMap.Put(other);
				}
			}
			UpdateResourcesAutomatically();
		}

		public override void Add(BuildingModel model)
		{
			AddWeak(model);
			Manage(model);
			Emit(EventType.ADD, model);
		}

		public override void Remove(BuildingModel model)
		{
			if (model == null) return;
			Unmanage(model);
			RemoveWeak(model);
			Emit(EventType.DELETE, model);
		}

		/// <summary>
		/// The building takes the place of the unowned building it was released from.
		/// </summary>
		public void BelongUserBuilding(BuildingModel blank, BuildingModel building)
		{
			Remove(blank);
			Add(building);
		}

		/// <summary>
		/// The building's owner left it.
		/// </summary>
		public void Left(BuildingModel model)
		{
			using (Modify(model))
			{
				model.ChangeOwner(new Users.Ref(0));
				model.Emit(BuildingModel.EventType.LEFT);
			}
			Emit(EventType.LEFT, model);
		}

		public void ChangeOwner(BuildingModel model, Users.Ref user)
		{
			var before = model.user;
			using (Modify(model))
			{
				model.ChangeOwner(user);
			}
			model.Emit(BuildingModel.EventType.CHANGE_OWNER, new BuildingModel.BuyoutEventArgs(before, user, true));
			Emit(EventType.CHANGE_OWNER, model, before);
		}

		#endregion

		#region Changes

		/// <summary>
		/// Use in a using block around a change of the building: at its end the building is filed
		/// again, the resources are updated (unless updateResources is false) and the listeners told.
		/// </summary>
		public IDisposable Modify(BuildingModel model, bool updateResources)
		{
			var managed = m_managed.Contains(model);
			if (managed)
			{
				m_managed.Remove(model);
				m_collisionMap.Take(model);
			}
			return new Modification(() =>
			{
				if (managed)
				{
					m_managed.Add(model);
					m_collisionMap.Put(model);
				}
				if (updateResources)
				{
					UpdateResourcesAutomatically();
				}
				Emit(EventType.MODIFY, model);
			});
		}

		public override IDisposable Modify(BuildingModel model)
		{
			return Modify(model, true);
		}

		/// <summary>
		/// Moves the buildings of the entries (bound beforehand) to their new places.
		/// </summary>
		public void Modify(List<BuildingUpdateAction.Entry> updates)
		{
			var models = updates.Where(x => x.boundBuilding != null).ToList();
			var wasDisabled = dontUpdateResourcesAutomatically;
			dontUpdateResourcesAutomatically = true;
			try
			{
				models.ForEach(x => Unmanage(x.boundBuilding));
				models.ForEach(x => x.boundBuilding.Modify(x.pos, x.rotation, false));
				models.ForEach(x => Manage(x.boundBuilding));
			}
			finally
			{
				dontUpdateResourcesAutomatically = wasDisabled;
			}
			UpdateResourcesAutomatically();
			models.ForEach(x => Emit(EventType.MODIFY, x.boundBuilding));
		}

		/// <summary>
		/// Finishes the construction of the building.
		/// </summary>
		public void Complete(UserModel user, BuildingModel model)
		{
			using (Modify(model))
			{
				model.completed = true;
			}
			model.Emit(BuildingModel.EventType.COMPLETED);
			Emit(EventType.COMPLETE, model);
		}

		public void PromotionStart(UserModel user, BuildingPromotionDef promotion, BuildingModel model, IEnumerable<BuildingModel> materials, bool rotation)
		{
			using (Modify(model))
			{
				model.PromotionStart(promotion, materials.Where(x => x != null).ToList(), rotation);
			}
			Emit(EventType.PROMOTION_START, model);
		}

		/// <summary>
		/// Finishes the promotion of the building: it turns into the next building and the
		/// materials it used are removed. Returns the materials.
		/// </summary>
		public List<BuildingModel> PromotionComplete(UserModel user, BuildingModel model)
		{
			var materials = model.promotion != null ? model.promotion.GetMaterials(this).Where(x => x != null).ToList() : new List<BuildingModel>();
			using (Modify(model))
			{
				model.PromotionComplete(user);
			}
			foreach (var material in materials)
			{
				material.Delete();
				Remove(material);
			}
			Emit(EventType.PROMOTION_COMPLETE, model, materials);
			return materials;
		}

		/// <summary>
		/// The construction counts as started at the given time.
		/// </summary>
		public void BoostBuildingTime(BuildingModel model, DateTime startedAt)
		{
			using (Modify(model, false))
			{
				model.buildStartedAt = startedAt;
			}
		}

		public void BoostPromotionTime(BuildingModel model, DateTime startedAt)
		{
			if (model.promotion == null) return;
			using (Modify(model, false))
			{
				model.promotion.startedAt = startedAt;
			}
		}

		/// <summary>
		/// The buyout of the building was cancelled; the building and the buyer hear of it.
		/// </summary>
		public void BuyoutCancel(BuildingModel model, Users.Ref buyer)
		{
			if (model == null) return;
			model.Emit(BuildingModel.EventType.BUYOUT_CANCEL, new BuildingModel.BuyoutEventArgs(model.user, buyer, false));
			Emit(EventType.MODIFY, model);
		}

		/// <summary>
		/// A skill stopped the buyout of the building.
		/// </summary>
		public void BuyoutForceCanceled(BuildingModel model, Users.Ref buyer)
		{
			if (model == null) return;
			model.Emit(BuildingModel.EventType.BUYOUT_OPPOSED, new BuildingModel.BuyoutEventArgs(model.user, buyer, false));
			Emit(EventType.MODIFY, model);
		}

		/// <summary>
		/// The building collects its coins faster between start and end.
		/// </summary>
		public void HighSpeedCollect(BuildingModel model, DateTime startedAt, DateTime completedAt, string abilityHash, float rate)
		{
			using (Modify(model, false))
			{
				model.abilities.Add(new HighSpeedCollectAbilityModel(startedAt, completedAt, abilityHash, rate));
			}
			model.Emit(BuildingModel.EventType.BUILDING_ABILITY);
		}

		/// <summary>
		/// The ability of the building ends.
		/// </summary>
		public void FinishAbility(BuildingModel model, BuildingAbilityModel ability)
		{
			using (Modify(model))
			{
				model.abilities.Remove(ability);
			}
			model.Emit(BuildingModel.EventType.BUILDING_ABILITY);
		}

		public void Emit(EventType type, BuildingModel model, object param = null)
		{
			if (m_dontDispatch > 0 || m_disposed) return;
			OnEvent(new Event(type, model, param));
		}

		/// <summary>
		/// Use in a using block: inside it the listeners are not told and the resources are not
		/// updated by themselves.
		/// </summary>
		public IDisposable DontDispatch()
		{
			m_dontDispatch++;
			return new Modification(() => m_dontDispatch--);
		}

		#endregion

		#region Resources

		/// <summary>
		/// While true, adding, removing and changing buildings leave the resources as they are;
		/// UpdateResources brings them up to date.
		/// </summary>
		public bool dontUpdateResourcesAutomatically { get; set; }

		void UpdateResourcesAutomatically()
		{
			if (!dontUpdateResourcesAutomatically && m_dontDispatch == 0 && !m_disposed)
			{
				UpdateResources();
			}
		}

		/// <summary>
		/// Shares out every user's electricity and water: the supply of the user's finished
		/// suppliers goes to the user's buildings that need it, the ones that had it before first,
		/// then in the order they were built, as far as it goes.
		/// </summary>
		public void UpdateResources()
		{
			foreach (var owner in this.Where(x => x.user != null).GroupBy(x => x.user.id))
			{
				var user = Session.current != null ? Session.current.RetrieveUser(owner.Key) : null;
				Dispatch(owner.ToList(), user);
			}
		}

		/// <summary>
		/// Shares out the user's resources as they would be; the buildings tell no listener.
		/// </summary>
		public void UpdateResourcesTemporary(UserModel user)
		{
			Dispatch(this.Where(x => x.IsOwned(user)).ToList(), user);
		}

		void Dispatch(List<BuildingModel> buildings, UserModel user)
		{
			var power = Dispatch(buildings,
				x => x.completed && x.IsElectricitySupplier() && !x.toBePromotedOrRemoved ? x.GetElectricity() : 0,
				x => x.RequireElectricity() ? x.GetNeedElectricity() : 0,
				x => x.powerSupplied, (x, v) => x.powerSupplied = v, (x, v) => x.electricityRate = v);
			var water = Dispatch(buildings,
				x => x.completed && x.IsWaterSupplier() && !x.toBePromotedOrRemoved ? x.GetWater() : 0,
				x => x.RequireWater() ? x.GetNeedWater() : 0,
				x => x.waterSupplied, (x, v) => x.waterSupplied = v, (x, v) => x.waterRate = v);
			if (user != null)
			{
				user.electricity = power;
				user.water = water;
			}
		}

		static ResourceDispatcher.Result Dispatch(List<BuildingModel> buildings, Func<BuildingModel, int> supplyOf, Func<BuildingModel, int> needOf,
			Func<BuildingModel, bool> supplied, Action<BuildingModel, bool> setSupplied, Action<BuildingModel, float> setRate)
		{
			int supply = buildings.Sum(supplyOf);
			var consumers = buildings.Where(x => needOf(x) > 0).OrderBy(x => supplied(x) ? 0 : 1).ToList();
			int demand = consumers.Sum(needOf);
			int remaining = supply;
			foreach (var consumer in consumers)
			{
				var need = needOf(consumer);
				if (need <= remaining)
				{
					remaining -= need;
					setSupplied(consumer, true);
				}
				else
				{
					setSupplied(consumer, false);
				}
			}
			foreach (var building in buildings.Where(x => needOf(x) <= 0))
			{
				setSupplied(building, true);
			}
			float rate = supply > 0 ? (float)remaining / supply : 1f;
			foreach (var supplier in buildings.Where(x => supplyOf(x) > 0))
			{
				setRate(supplier, rate);
			}
			return new ResourceDispatcher.Result(supply, demand);
		}

		/// <summary>
		/// Remembers which buildings have electricity and water, to be put back with
		/// RestoreInsufficients.
		/// </summary>
		public void StoreInsufficients()
		{
			m_storedPower.Clear();
			m_storedWater.Clear();
			foreach (var building in this.Where(x => x.hash != null))
			{
				m_storedPower[building.hash] = building.powerSupplied;
				m_storedWater[building.hash] = building.waterSupplied;
			}
		}

		public void RestoreInsufficients()
		{
			foreach (var building in this.Where(x => x.hash != null))
			{
				bool value;
				if (m_storedPower.TryGetValue(building.hash, out value)) building.powerSupplied = value;
				if (m_storedWater.TryGetValue(building.hash, out value)) building.waterSupplied = value;
			}
		}

		/// <summary>
		/// The buildings the login says lack electricity or water start without it, so they come
		/// last when the resources are shared out.
		/// </summary>
		public void ApplyInsufficients(InsufficientResources insufficients)
		{
			if (insufficients == null) return;
			foreach (var building in this.Where(x => x.hash != null))
			{
				building.powerSupplied = !insufficients.electricity.Contains(building.hash);
				building.waterSupplied = !insufficients.water.Contains(building.hash);
			}
		}

		/// <summary>
		/// Lets every building work out anew which of its passive skills take effect, then the
		/// resources, which those skills change.
		/// </summary>
		public void UpdateAvailablePassiveSkill()
		{
			CachedValueManager.defaultManager.Update();
			UpdateResourcesAutomatically();
		}

		#endregion

		public bool IsDisposed
		{
			get { return m_disposed; }
		}

		/// <summary>
		/// The buildings leave the map; listeners are no longer told.
		/// </summary>
		public void Dispose()
		{
			m_disposed = true;
			m_managed.Clear();
			m_collisionMap.Clear();
		}

		public override void Deserialize(SerializationContext ctx, IDeserializationRoot o)
		{
			base.Deserialize(ctx, o);
			m_managed.Clear();
			m_collisionMap.Clear();
			foreach (var model in m_items)
			{
				m_managed.Add(model);
				m_collisionMap.Put(model);
			}
		}
	}
}
