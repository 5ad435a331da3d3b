using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models.Defs;
using President.Models.Defs.Internals;
using President.Models.Skills;
using President.Models.Skills.Passive;
using President.SpritePacker;

namespace President.Models
{
	/// <summary>
	/// A building placed in a city: where it stands, which definition and level it has, and the
	/// timers that drive its construction, coins, production, promotion and active skill.
	/// </summary>
	[SubClass(BuildingType.USER)]
	public class BuildingModel : BaseBuildingModel, IBuildingModel, IOwnedByUser
	{
		#region Nested types

		public enum EventType
		{
			NONE,
			COMPLETED,
			COMPLETABLE,
			ATTACKER_DAMAGE,
			ATTACKER_BREAK,
			ATTACKER_REPORT,
			ATTACKER_MINE,
			ATTACKER_DEFENSE,
			PROMOTION_START,
			PROMOTION_COMPLETE,
			RANKUP,
			MINING_FEVER,
			BUYOUT,
			BUYOUTCOMPLETED,
			BUYOUT_CANCEL,
			BUYOUT_OPPOSED,
			CHANGE_OWNER,
			COLLECTEDITEM,
			GET_RANDOM_REWARD,
			DELETE,
			LEFT,
			RECOVERY,
			BROKEN,
			BUILDING_ABILITY,
			VISIBILITY_CHANGED,
			COME_USER_AREA,
		}

		/// <summary>
		/// The coin balloon; the value picks the balloon sprite.
		/// </summary>
		public enum CollectStatus
		{
			HIDDEN,
			NORMAL,
			COMPLETE,
		}

		public class Event
		{
			public EventType type { get; private set; }
			public object param { get; private set; }
			public IBuildingModel source { get; private set; }

			/// <summary>
			/// A refresh of everything the building shows.
			/// </summary>
			public Event(IBuildingModel source) : this(source, EventType.NONE, null)
			{
			}

			public Event(IBuildingModel source, EventType type, object param)
			{
				this.source = source;
				this.type = type;
				this.param = param;
			}

			/// <summary>
			/// An object[] parameter is read by index; any other parameter is the only one, at 0.
			/// </summary>
			public T GetParameterAt<T>(int index)
			{
				var list = param as object[];
				if (list != null) {
					return index < list.Length ? (T)list[index] : default(T);
				}
				return index == 0 && param is T ? (T)param : default(T);
			}
		}

		public class BuyoutEventArgs
		{
			public Users.Ref self;
			public Users.Ref buyoutUser;
			public bool isBuyout;

			public BuyoutEventArgs(Users.Ref self, Users.Ref buyoutUser, bool isBuyout)
			{
				this.self = self;
				this.buyoutUser = buyoutUser;
				this.isBuyout = isBuyout;
			}
		}

		public class PromoteEventArgs
		{
			public BuildingModel baseModel;
			public List<BuildingModel> materials;

			public PromoteEventArgs(BuildingModel baseModel, List<BuildingModel> materials)
			{
				this.baseModel = baseModel;
				this.materials = materials ?? new List<BuildingModel>();
			}
		}

		/// <summary>
		/// Where the building stood when Store was last called.
		/// </summary>
		public class LastPlacement
		{
			public Vector2 pos { get; private set; }
			public bool rotation { get; private set; }
			public RectArea area { get; private set; }

			public LastPlacement(Vector2 pos, bool rotation, RectArea area)
			{
				this.pos = pos;
				this.rotation = rotation;
				this.area = area;
			}
		}

		#endregion

		#region Serialized state

		[SerializableField("buildingId")]
		protected Def<BuildingDef>.Ref m_def;

		[SerializableField("level")]
		protected XorInt m_level;

		[SerializableField("userId"), Optional]
		protected Users.Ref m_owner;

		[SerializableField("x")]
		protected XorInt m_x;

		[SerializableField("y")]
		protected XorInt m_y;

		[SerializableField("rotation")]
		protected bool m_rotation;

		[SerializableField("productItem"), Optional]
		protected ProductItemModel m_productItem;

		[SerializableField("buildStartedAt"), Optional]
		protected DateTime m_buildStartedAt;

		/// <summary>
		/// Unset while the building is under construction.
		/// </summary>
		[SerializableField("completedAt"), Optional]
		protected DateTime m_completedAt;

		/// <summary>
		/// Start of the current coin and generated-item cycle.
		/// </summary>
		[SerializableField("collectedAt"), Optional]
		protected DateTime m_collectedAt;

		/// <summary>
		/// Start of the active skill's cool time.
		/// </summary>
		[SerializableField("activeSkillInvokeAt"), Optional]
		protected DateTime m_activeSkillInvokeAt;

		[SerializableField("abilities"), Optional]
		protected BuildingAbilities m_abilities = new BuildingAbilities();

		[SerializableField("promotion"), Optional]
		protected BuildingPromotionModel m_promotion;

		/// <summary>
		/// Negative while the building is unharmed.
		/// </summary>
		[SerializableField("hp"), Optional]
		protected XorInt m_hitPoint = -1;

		#endregion

		#region Runtime state

		/// <summary>
		/// How fast construction advances here; 0 leaves the completion to the owner's client.
		/// </summary>
		private int m_speed = 1;
		private bool m_forceCompletable;
		private bool m_forceBuyoutCompletable;
		private int m_prevObstacleHp;
		private HappeningModel m_happening;
		private Locker m_visibilityLock;
		private LastPlacement m_last;
		private Shippings m_shippings;
		private bool m_resolvingSkills;
		private bool m_powerSupplied = true;
		private bool m_waterSupplied = true;
		private DateTime m_outageStartedAt = DateTimeUtil.NotStarted;
		private TimeSpan m_outage;

		#endregion

		public BuildingModel()
		{
		}

		/// <summary>
		/// A new building, started now. speed 0 leaves its completion to another client.
		/// </summary>
		public BuildingModel(BuildingParameterDef param, int x, int y, bool rotation, string hash, Users.Ref user, int speed = 0)
			: base(hash)
		{
			m_def = param.building.Reference;
			m_level = param.level;
			m_x = x;
			m_y = y;
			m_rotation = rotation;
			m_owner = user;
			m_speed = speed;
			m_buildStartedAt = TimeProvider.time;
			m_completedAt = DateTimeUtil.NotStarted;
			m_collectedAt = TimeProvider.time;
			m_activeSkillInvokeAt = DateTimeUtil.NotStarted;
			if (BuildingProductItemExtension.HasProductItem(param)) {
				m_productItem = new ProductItemModel();
			}
		}

		#region Events

		public event Action<Event> OnEvent;

		public void Emit(EventType type, object param = null)
		{
			if (OnEvent != null) {
				OnEvent(new Event(this, type, param));
			}
		}

		#endregion

		#region Definition and level

		public BuildingDef def { get { return m_def.Value; } }

		/// <summary>
		/// The parameter row of the building; setting it changes building and level at once.
		/// </summary>
		public BuildingParameterDef buildingParam {
			get { return BuildingParameterDef.Get(def, m_level); }
			set {
				m_def = value.building.Reference;
				m_level = value.level;
			}
		}

		public BuildingDef building { get { return def; } }

		IBuildingParameter param { get { return buildingParam; } }

		public int level { get { return m_level; } }

		public string name { get { return def.name; } }

		public int defId { get { return m_def.id; } }

		public int buildingId { get { return m_def.id; } }

		public virtual Users.Ref user { get { return m_owner; } }

		UserModel owner { get { return Session.current == null || user == null ? null : user.GetValue(Session.current); } }

		/// <summary>
		/// Low-spec assets are used for every building when the sprite packer asks for them.
		/// </summary>
		public static bool isLower { get { return SlabPacker.useLqAssets; } }

		public CollectionManager<BuildingModel>.Ref Reference()
		{
			return new CollectionManager<BuildingModel>.Ref(this);
		}

		#endregion

		#region Placement

		public int x { get { return m_x; } }
		public int y { get { return m_y; } }
		public int X { get { return m_x; } }
		public int Y { get { return m_y; } }

		public Vector2 pos { get { return new Vector2(m_x, m_y); } }

		public bool rotation { get { return m_rotation; } }

		/// <summary>
		/// The effect range turns with the building.
		/// </summary>
		public Vector2 effectRange {
			get {
				var range = GetBaseEffectRange();
				return m_rotation ? new Vector2(range.y, range.x) : range;
			}
		}

		public bool isRoad { get { return def.isRoad; } }
		public bool isBridge { get { return def.isBridge; } }
		public bool isWaterway { get { return def.isWaterway; } }

		public int roadGroup { get; set; }

		/// <summary>
		/// The collection the building belongs to.
		/// </summary>
		public Buildings parent { get { return Session.current == null ? null : Session.current.buildings; } }

		public LastPlacement last {
			get { return m_last ?? new LastPlacement(pos, m_rotation, this.GetArea()); }
		}

		/// <summary>
		/// Remembers the current placement as last before the building is moved.
		/// </summary>
		public void Store()
		{
			m_last = new LastPlacement(pos, m_rotation, this.GetArea());
		}

		/// <summary>
		/// Moves and turns the building; a temporary move tells no listener.
		/// </summary>
		public void Modify(Vector2 pos, bool rotation, bool temporary)
		{
			m_x = (int)pos.x;
			m_y = (int)pos.y;
			m_rotation = rotation;
			if (!temporary) {
				Emit(EventType.NONE);
			}
		}

		IEnumerable<BuildingModel> others {
			get {
				var buildings = parent;
				if (buildings == null) {
					return Enumerable.Empty<BuildingModel>();
				}
				return buildings.Where(x => x != null && x != this && x.hash != hash);
			}
		}

		/// <summary>
		/// Roads that touch the footprint along one side.
		/// </summary>
		public IEnumerable<BuildingModel> neighboringRoads {
			get {
				var area = this.GetArea();
				var around = new HashSet<Vector2>();
				foreach (var cell in area) {
					foreach (var d in s_directions) {
						var next = cell + d;
						if (!area.Contains(next)) {
							around.Add(next);
						}
					}
				}
				return others.Where(x => x.def.isKindOfRoad && x.GetArea().Any(around.Contains));
			}
		}

		static readonly Vector2[] s_directions = { new Vector2(1, 0), new Vector2(0, 1), new Vector2(-1, 0), new Vector2(0, -1) };

		public bool isConnectedToRoad {
			get { return isRoad || neighboringRoads.Any(x => x.isRoad); }
		}

		public bool isConnectedToRoadViaBridge {
			get { return neighboringRoads.Any(x => x.isBridge); }
		}

		/// <summary>
		/// Buildings whose effect reaches this one.
		/// </summary>
		public IEnumerable<BuildingModel> supporters {
			get {
				var area = this.GetArea();
				return others.Where(x => x.GetEffectArea().IsCollided(area)).ToList();
			}
		}

		/// <summary>
		/// Buildings this one's effect reaches.
		/// </summary>
		public IEnumerable<BuildingModel> supportings {
			get {
				var area = this.GetEffectArea();
				return others.Where(x => area.IsCollided(x.GetArea())).ToList();
			}
		}

		/// <summary>
		/// The footprint and its home cell, the corner the building stands on.
		/// </summary>
		public class Footprint
		{
			public RectArea rect { get; private set; }
			public global::Grid home { get; private set; }

			public Footprint(RectArea rect, global::Grid home)
			{
				this.rect = rect;
				this.home = home;
			}
		}

		public Footprint area {
			get { return new Footprint(this.GetArea(), new global::Grid(m_x, m_y)); }
		}

		/// <summary>
		/// The cells whose buildings this one can buy out.
		/// </summary>
		public RectArea buyoutArea { get { return this.GetEffectArea(); } }

		/// <summary>
		/// The owner changes; a building without owner has user 0.
		/// </summary>
		public void ChangeOwner(Users.Ref user)
		{
			m_owner = user;
		}

		#endregion

		#region Ownership

		public bool IsOwned(UserModel user)
		{
			return user != null && this.user != null && this.user.IsSameUser(user);
		}

		public bool IsHead()
		{
			return def.type.isHead;
		}

		/// <summary>
		/// A building someone is buying out.
		/// </summary>
		public bool IsTargeting()
		{
			return Session.current != null && Session.current.buyouts.IsTargeting(this);
		}

		/// <summary>
		/// Set on buildings the NPC player must leave alone.
		/// </summary>
		public bool protectFromNpc { get; set; }

		public bool modifiedForTutorial { get; set; }

		/// <summary>
		/// Locked while something hides the building.
		/// </summary>
		public Locker visibilityLock {
			get { return m_visibilityLock ?? (m_visibilityLock = new Locker(() => Emit(EventType.VISIBILITY_CHANGED))); }
		}

		public bool visible { get { return !visibilityLock.isLocked; } }

		public bool IsMoveable(UserModel user)
		{
			return def.isMoveable && IsOwned(user) && !this.IsLocked() && !toBePromotedAsMaterial;
		}

		public bool IsStorable(UserModel user)
		{
			return def.isStorable && completed && IsOwned(user) && !this.IsLocked()
				&& !toBePromotedOrRemoved && !hasHappeningEffect && !IsTargeting();
		}

		#endregion

		#region Construction

		public virtual bool completed {
			get { return DateTimeUtil.IsValid(m_completedAt); }
			set {
				if (value == completed) {
					return;
				}
				m_completedAt = value ? TimeProvider.time : DateTimeUtil.NotStarted;
				m_forceCompletable = false;
				if (value) {
					// Coins start piling up once the building is finished.
					m_collectedAt = m_completedAt;
				}
			}
		}

		public virtual DateTime completedAt { get { return m_completedAt; } }

		public virtual DateTime buildStartedAt {
			get { return m_buildStartedAt; }
			set { m_buildStartedAt = value; }
		}

		public int speed { set { m_speed = value; } }

		public TimeSpan needTime { get { return GetNeedTime(); } }

		public TimeSpan GetNeedTime()
		{
			return buildingParam.GetNeedTime();
		}

		public TimeSpan timeElapsedForCompletion {
			get {
				if (completed) {
					return needTime;
				}
				var elapsed = TimeProvider.time - buildStartedAt;
				return elapsed < TimeSpan.Zero ? TimeSpan.Zero : TimeSpan.FromTicks(elapsed.Ticks * m_speed);
			}
		}

		public TimeSpan buildingTimeRemainings {
			get {
				if (completed || m_forceCompletable) {
					return TimeSpan.Zero;
				}
				var remaining = needTime - timeElapsedForCompletion;
				return remaining < TimeSpan.Zero ? TimeSpan.Zero : remaining;
			}
		}

		public bool isCompletable {
			get { return !completed && (m_forceCompletable || timeElapsedForCompletion >= needTime); }
		}

		public bool completeAutomatically { get { return buildingParam.CanCompleteAutomatically(); } }

		public void ForceCompletable()
		{
			m_forceCompletable = true;
		}

		/// <summary>
		/// Construction jumps ahead by the given seconds.
		/// </summary>
		public void ForwardBuildTime(float seconds)
		{
			m_buildStartedAt = m_buildStartedAt.AddSeconds(-seconds / Math.Max(1, m_speed));
			Emit(EventType.NONE);
		}

		/// <summary>
		/// Puts the building back to just finished: no coins, product or cool time pending.
		/// </summary>
		public void ResetTimeParameters()
		{
			var now = TimeProvider.time;
			m_buildStartedAt = now - needTime;
			if (completed) {
				m_completedAt = now;
			}
			m_collectedAt = now;
			m_activeSkillInvokeAt = DateTimeUtil.NotStarted;
			m_promotion = null;
		}

		/// <summary>
		/// A building that is finished and working.
		/// </summary>
		public bool available {
			get {
				return completed && !toBePromotedOrRemoved && !hasHappeningEffect && !isOutOfOrder && hasEnoughResource;
			}
		}

		/// <summary>
		/// Broken, burnt or wrecked.
		/// </summary>
		bool isOutOfOrder {
			get { return abilities.Any(x => x is BrokenBuildingAbilityModel || x is RepairableAbilityModel); }
		}

		public void Delete()
		{
			Emit(EventType.DELETE);
		}

		public bool isSellable {
			get { return def.type.sellable && !toBePromotedOrRemoved && !hasHappeningEffect && !IsTargeting(); }
		}

		public PriceModel sellPrice { get { return new PriceModel(GetCoin(), 0, 0); } }

		/// <summary>
		/// Gold may speed the building up now.
		/// </summary>
		public bool isBoostable {
			get { return !hasHappeningEffect && !isOutOfOrder && !this.IsLocked() && !toBePromotedAsMaterial && !IsTargeting(); }
		}

		/// <summary>
		/// The building no longer counts as short of electricity or water in the saved login.
		/// </summary>
		public void PurgeInsufficients()
		{
			var session = Session.current;
			if (session == null || session.sourceLoginModel == null || session.sourceLoginModel.insufficients == null) {
				return;
			}
			var insufficients = session.sourceLoginModel.insufficients;
			insufficients.electricity.Remove(hash);
			insufficients.water.Remove(hash);
		}

		/// <summary>
		/// Coins paid back when the building is sold.
		/// </summary>
		public int GetCoin()
		{
			return buildingParam.GetCoin();
		}

		#endregion

		#region Coins

		public virtual DateTime collectedAt { get { return m_collectedAt; } }

		public double increaseCoin { get { return GetIncreaseCoin(); } }

		public TimeSpan increaseTime { get { return GetIncreaseTime(); } }

		/// <summary>
		/// The coins the building holds when full, with the passive skills of itself, of the
		/// buildings around it and of the area.
		/// </summary>
		public double GetIncreaseCoin()
		{
			double baseCoin = param.increaseCoin;
			if (baseCoin <= 0) {
				return 0;
			}
			int value;
			float rate;
			CollectPassiveValues(PassiveSkillType.COLLECT_COIN_CAPACITY_PERSENT_UP, PassiveSkillType.COLLECT_COIN_CAPACITY_PERSENT_DOWN,
				PassiveSkillType.COLLECT_COIN_CAPACITY_UP, PassiveSkillType.COLLECT_COIN_CAPACITY_DOWN, out value, out rate);

			var buildings = parent;
			if (buildings != null) {
				foreach (var skill in buildings.Where(x => x != null && x.def.passiveSkills != null && x.def.passiveSkills.Any(k => k is AreaCollectCoinCapacityPassiveSkill) && x.available)
						.SelectMany(x => x.availablePassiveSkills.OfType<AreaCollectCoinCapacityPassiveSkill>())
						.Where(x => x.IsEffect(this))) {
					value += skill.GetCoinValue();
					rate += skill.GetCoinRate();
				}
			}

			var coin = baseCoin + value + baseCoin * rate / 100.0;
			var max = baseCoin * ConstantsDef.Instance.increaseCoinMaxPer / 100.0;
			return Math.Max(0.0, Math.Min(coin, max));
		}

		/// <summary>
		/// The time the building takes to fill up, shortened or stretched by speed skills.
		/// </summary>
		public TimeSpan GetIncreaseTime()
		{
			TimeSpan baseTime = param.increaseTime;
			var shift = TimeSpan.Zero;
			float rate = 0f;
			foreach (var skill in GetPassiveSkillsOn(this)) {
				TimeSpan interval = skill.skillParam.increaseTime;
				switch (skill.descDef.identifier) {
				case PassiveSkillType.COLLECT_COIN_SPEED_UP:
					shift -= interval;
					break;
				case PassiveSkillType.COLLECT_COIN_SPEED_DOWN:
					shift += interval;
					break;
				case PassiveSkillType.COLLECT_COIN_SPEED_PERSENT_UP:
					rate += skill.skillParam.value;
					break;
				case PassiveSkillType.COLLECT_COIN_SPEED_PERSENT_DOWN:
					rate -= skill.skillParam.value;
					break;
				}
			}
			var time = baseTime + shift;
			if (rate > -100f) {
				time = TimeSpan.FromTicks((long)(time.Ticks * 100.0 / (100.0 + rate)));
			}
			var now = TimeProvider.time;
			foreach (var ability in abilities.OfType<HighSpeedCollectAbilityModel>().Where(x => x.startedAt <= now && now < x.completedAt && x.rate > 0f)) {
				time = TimeSpan.FromTicks((long)(time.Ticks / ability.rate));
			}
			var min = TimeSpan.FromSeconds(1);
			return time < min ? min : time;
		}

		/// <summary>
		/// Time lost since the last collection while the building lacked electricity or water or
		/// was out of order; the coin and product timers start that much later.
		/// </summary>
		public TimeSpan GetCollectedAtOffset()
		{
			var now = TimeProvider.time;
			var offset = m_outage;
			if (DateTimeUtil.IsValid(m_outageStartedAt)) {
				var from = m_outageStartedAt > m_collectedAt ? m_outageStartedAt : m_collectedAt;
				if (now > from) {
					offset += now - from;
				}
			}
			foreach (var ability in abilities.Where(x => x is BrokenBuildingAbilityModel || x is RepairableAbilityModel)) {
				var from = ability.startedAt > m_collectedAt ? ability.startedAt : m_collectedAt;
				var to = ability.completedAt < now ? ability.completedAt : now;
				if (to > from) {
					offset += to - from;
				}
			}
			return offset;
		}

		TimeSpan timeElapsedForCoin {
			get {
				var elapsed = TimeProvider.time - (collectedAt + GetCollectedAtOffset());
				return elapsed < TimeSpan.Zero ? TimeSpan.Zero : elapsed;
			}
		}

		float coinRate {
			get { return Mathf.Clamp01((float)(timeElapsedForCoin.TotalSeconds / increaseTime.TotalSeconds)); }
		}

		public void SetCollectedAt(DateTime time)
		{
			RestartCycle(time);
		}

		/// <summary>
		/// Starts a new coin or item cycle at collectedAt; the downtime of the old one is dropped.
		/// </summary>
		void RestartCycle(DateTime collectedAt)
		{
			m_collectedAt = collectedAt;
			m_outage = TimeSpan.Zero;
			if (DateTimeUtil.IsValid(m_outageStartedAt)) {
				m_outageStartedAt = TimeProvider.time;
			}
		}

		/// <summary>
		/// Coins collectable now; they pile up evenly until the building is full.
		/// </summary>
		public int GetCollectableCoins(UserModel user)
		{
			if (!CanProduceCoin()) {
				return 0;
			}
			return (int)(GetIncreaseCoin() * coinRate);
		}

		public int GetCollectableCoinsByAttack()
		{
			if (!CanProduceCoinByAttack()) {
				return 0;
			}
			return (int)(GetIncreaseCoin() * coinRate * ConstantsDef.Instance.collectableCoinRateFromCommerce);
		}

		public CollectStatus GetCollectStatus()
		{
			if (!CanProduceCoin() || GetCollectableCoins(null) <= 0) {
				return CollectStatus.HIDDEN;
			}
			return coinRate >= 1f ? CollectStatus.COMPLETE : CollectStatus.NORMAL;
		}

		public bool isCollectable { get { return GetCollectableCoins(null) > 0; } }

		/// <summary>
		/// A building that earns coins once it is finished.
		/// </summary>
		public bool HasCoin()
		{
			return this.IsCoinSupplier() && completed;
		}

		public bool CanProduceCoin()
		{
			return this.IsCoinSupplier() && available;
		}

		/// <summary>
		/// Attackers take coins from a finished coin building even while it is out of order.
		/// </summary>
		public bool CanProduceCoinByAttack()
		{
			return this.IsCoinSupplier() && completed && !toBePromotedOrRemoved;
		}

		/// <summary>
		/// Fills the building by moving the start of its cycle back to collectedAt.
		/// </summary>
		public void BoostCoin(DateTime collectedAt)
		{
			RestartCycle(collectedAt);
			Emit(EventType.NONE);
		}

		/// <summary>
		/// Empties the building: its cycle starts again at time.
		/// </summary>
		public void ResetCoin(DateTime time)
		{
			RestartCycle(time);
			Emit(EventType.NONE);
		}

		public void ForceCollectable()
		{
			RestartCycle(TimeProvider.time - increaseTime);
			Emit(EventType.NONE);
		}

		/// <summary>
		/// Whole coin cycles completed between the last collection and time.
		/// </summary>
		public int GetCollectTimes(DateTime time)
		{
			var seconds = increaseTime.TotalSeconds;
			var elapsed = (time - (collectedAt + GetCollectedAtOffset())).TotalSeconds;
			return elapsed <= 0 ? 0 : (int)Math.Floor(elapsed / seconds);
		}

		/// <summary>
		/// The start of the cycle that runs at time once the whole cycles before it are collected.
		/// </summary>
		public DateTime GetLogoutCollectTime(DateTime time)
		{
			return collectedAt + TimeSpan.FromTicks(increaseTime.Ticks * GetCollectTimes(time));
		}

		#endregion

		#region People and resources

		public int GetPeopleSupply()
		{
			if (isPromoting) {
				return promotion.GetPeopleSupply(this);
			}
			if (!available) {
				return 0;
			}
			int value = 0;
			float rate = 0f;
			foreach (var skill in availablePassiveSkills) {
				skill.ManipulatePeopleSupply(ref value, ref rate);
				switch (skill.descDef.identifier) {
				case PassiveSkillType.IMPACTAREA_PEOPLE_COUNT_UP:
					value += (int)skill.skillParam.value;
					break;
				case PassiveSkillType.IMPACTAREA_PEOPLE_COUNT_DOWN:
					value -= (int)skill.skillParam.value;
					break;
				}
			}
			return Mathf.RoundToInt((this.GetPeople() + value) * (100f + rate) / 100f);
		}

		/// <summary>
		/// A finished house takes in people.
		/// </summary>
		public bool ReceivePeople()
		{
			return completed && this.GetPeopleCapacity() > 0;
		}

		/// <summary>
		/// The people living here: what the buildings around it supply, up to the capacity.
		/// </summary>
		public int GetCurrentPeople()
		{
			if (!ReceivePeople() || !available) {
				return 0;
			}
			var people = GetPeopleSupply() + supporters.Sum(x => x.GetPeopleSupply());
			return Mathf.Clamp(people, 0, this.GetPeopleCapacity());
		}

		public float peopleRate {
			get {
				var capacity = this.GetPeopleCapacity();
				return capacity > 0 ? (float)GetCurrentPeople() / capacity : 0f;
			}
		}

		public int electricity { get { return GetElectricity(); } }

		public int water { get { return GetWater(); } }

		public int GetElectricity()
		{
			return ApplyPassiveSkills(param.electricity, PassiveSkillType.ENERGY_ELECTRIC_PERSENT_UP, PassiveSkillType.ENERGY_ELECTRIC_PERSENT_DOWN,
				PassiveSkillType.ENERGY_ELECTRIC_COUNT_UP, PassiveSkillType.ENERGY_ELECTRIC_COUNT_DOWN);
		}

		public int GetWater()
		{
			return ApplyPassiveSkills(param.water, PassiveSkillType.ENERGY_WATER_PERSENT_UP, PassiveSkillType.ENERGY_WATER_PERSENT_DOWN,
				PassiveSkillType.ENERGY_WATER_COUNT_UP, PassiveSkillType.ENERGY_WATER_COUNT_DOWN);
		}

		public bool RequireElectricity()
		{
			return this.GetNeedElectricity() > 0;
		}

		public bool RequireWater()
		{
			return this.GetNeedWater() > 0;
		}

		/// <summary>
		/// Set by the resource dispatch of the city.
		/// </summary>
		public bool powerSupplied {
			get { return m_powerSupplied; }
			set { SetSupplied(value, m_waterSupplied); }
		}

		public bool waterSupplied {
			get { return m_waterSupplied; }
			set { SetSupplied(m_powerSupplied, value); }
		}

		/// <summary>
		/// Keeps the time a finished building goes without what it needs.
		/// </summary>
		void SetSupplied(bool power, bool water)
		{
			var before = hasEnoughResource;
			m_powerSupplied = power;
			m_waterSupplied = water;
			var after = hasEnoughResource;
			var now = TimeProvider.time;
			if (before && !after && completed) {
				m_outageStartedAt = now;
			} else if (after && DateTimeUtil.IsValid(m_outageStartedAt)) {
				var from = m_outageStartedAt > m_collectedAt ? m_outageStartedAt : m_collectedAt;
				if (now > from) {
					m_outage += now - from;
				}
				m_outageStartedAt = DateTimeUtil.NotStarted;
			}
		}

		/// <summary>
		/// The share of a supplier's output still unused, from 0 to 1.
		/// </summary>
		public float electricityRate { get; set; } = 1f;
		public float waterRate { get; set; } = 1f;

		public bool hasEnoughResource {
			get { return (!RequireElectricity() || powerSupplied) && (!RequireWater() || waterSupplied); }
		}

		/// <summary>
		/// A building that supplies water.
		/// </summary>
		public bool hasWater { get { return this.IsWaterSupplier(); } }

		/// <summary>
		/// A building around it raises the water this one supplies.
		/// </summary>
		public bool isConnectedToWaterEnhancer {
			get {
				return supporters.Any(s => s.availablePassiveSkills.Any(k =>
					(k.descDef.identifier == PassiveSkillType.ENERGY_WATER_COUNT_UP || k.descDef.identifier == PassiveSkillType.ENERGY_WATER_PERSENT_UP)
					&& k.effectedBuildingType == EffectedBuildingType.OTHER && k.IsEffected(s, this)));
			}
		}

		#endregion

		#region Level-up and promotion

		/// <summary>
		/// The promotion under way, or null.
		/// </summary>
		public BuildingPromotionModel promotion {
			get { return m_promotion is NoneBuildingPromotionModel ? null : m_promotion; }
		}

		public bool isPromoting { get { return promotion != null; } }

		public bool toBePromoted { get { return isPromoting; } }

		/// <summary>
		/// The building whose promotion uses this one, itself when it is promoted.
		/// </summary>
		public BuildingModel basePromotionModel {
			get {
				if (isPromoting) {
					return this;
				}
				return others.FirstOrDefault(x => x.isPromoting && x.promotion.materials.Any(r => r != null && r.hash == hash));
			}
		}

		public bool toBePromotedAsMaterial { get { return !isPromoting && basePromotionModel != null; } }

		public bool toBePromotedOrRemoved { get { return toBePromoted || toBePromotedAsMaterial; } }

		/// <summary>
		/// The main building of a promotion that grows into another building.
		/// </summary>
		public bool toBeGrown {
			get { return isPromoting && promotion.GetPromotionType() == BuildingPromotionType.PROMOTION && !(promotion is LevelUpPromotionModel); }
		}

		public TimeSpan promotionTimeRemainings {
			get {
				if (!isPromoting) {
					return TimeSpan.Zero;
				}
				var remaining = promotion.GetRemainingTime(this);
				return remaining < TimeSpan.Zero ? TimeSpan.Zero : remaining;
			}
		}

		public bool isPromotionCompletable {
			get { return isPromoting && promotion.GetRemainingTime(this) <= TimeSpan.Zero; }
		}

		/// <summary>
		/// The first promotion the building can start where it stands, or null.
		/// </summary>
		public PromotionContext promotionContext {
			get {
				var buildings = parent;
				if (buildings == null) {
					return null;
				}
				return BuildingPromotionDef.GetAll(def)
					.Where(x => x.mainBuilding == buildingParam)
					.Select(x => x.CreatePromotion(buildings, this))
					.FirstOrDefault(x => x != null);
			}
		}

		/// <summary>
		/// The user may start a promotion of this building now.
		/// </summary>
		public bool CanGetPromotion(UserModel user)
		{
			var context = promotionContext;
			return context != null && context.executable && context.promotion.level.value <= user.level.value;
		}

		/// <summary>
		/// Another user's building may be rank-up too once it reached its last level.
		/// </summary>
		public bool IsUpgradeable(UserModel user)
		{
			return completed && !isPromoting && ((IHasBuildingParameter)this).IsUpgradeable() && CanGetPromotion(user);
		}

		/// <summary>
		/// Starts the level-up to the next parameter row.
		/// </summary>
		public void LevelUpStart(UserModel user)
		{
			m_promotion = new LevelUpPromotionModel(TimeProvider.time);
			Emit(EventType.PROMOTION_START, new PromoteEventArgs(this, null));
		}

		/// <summary>
		/// Starts a promotion that uses the given buildings as materials.
		/// </summary>
		public void PromotionStart(BuildingPromotionDef promotion, List<BuildingModel> materials, bool rotation)
		{
			m_promotion = new NormalBuildingPromotionModel(promotion, TimeProvider.time, materials, rotation);
			Emit(EventType.PROMOTION_START, new PromoteEventArgs(this, materials));
		}

		/// <summary>
		/// Finishes the promotion: the building takes the next parameter row and turns as the
		/// promotion says. The materials are left to the caller.
		/// </summary>
		public void PromotionComplete(UserModel user)
		{
			var current = promotion;
			if (current == null) {
				return;
			}
			var next = current.GetNextBuilding(this);
			var isLevelUp = current is LevelUpPromotionModel;
			var normal = current as NormalBuildingPromotionModel;
			var rankUp = normal != null && normal.GetPromotionType() == BuildingPromotionType.RANKUP;
			if (normal != null && normal.rotation) {
				m_rotation = !m_rotation;
			}
			m_promotion = null;
			if (next != null) {
				m_def = next.building.Reference;
				m_level = next.level;
				if (BuildingProductItemExtension.HasProductItem(next) && m_productItem == null) {
					m_productItem = new ProductItemModel();
				}
			}
			m_hitPoint = -1;
			Emit(rankUp ? EventType.RANKUP : EventType.PROMOTION_COMPLETE, new object[] { isLevelUp });
		}

		#endregion

		#region Production and generated items

		public ProductItemModel productItem { get { return m_productItem; } }

		/// <summary>
		/// How fast the product and generated-item timers run.
		/// </summary>
		public float speedForProduce { get { return 1f; } }

		/// <summary>
		/// Time the current generated-item cycle has run.
		/// </summary>
		public TimeSpan timeElapsedForProduce {
			get {
				if (!available) {
					return TimeSpan.Zero;
				}
				var elapsed = TimeProvider.time - (collectedAt + GetCollectedAtOffset());
				return elapsed < TimeSpan.Zero ? TimeSpan.Zero : TimeSpan.FromTicks((long)(elapsed.Ticks * (double)speedForProduce));
			}
		}

		/// <summary>
		/// Items one full cycle gives, with the passive skills.
		/// </summary>
		public int GetGenerateItemCount()
		{
			var generate = this.GetGenerateItem();
			if (generate == null) {
				return 0;
			}
			return Math.Max(0, generate.count + this.GetAmountOfChangeItem(generate.count));
		}

		public BuildingGenerateItemDef GetGenerateItem()
		{
			return BuildingGenerateItemExtension.GetGenerateItem(this);
		}

		public IEnumerable<BuildingGenerateItemDef> GetGenerateItems()
		{
			return BuildingGenerateItemExtension.GetGenerateItems(this);
		}

		public bool HasGenerateItem()
		{
			return BuildingGenerateItemExtension.HasGenerateItem(this);
		}

		public bool isGenerateItem { get { return HasGenerateItem() && completed; } }

		/// <summary>
		/// A generating building with no room left in the owner's storage.
		/// </summary>
		public bool isGenerateSite {
			get {
				if (!isGenerateItem) {
					return false;
				}
				var user = owner;
				if (user == null) {
					return false;
				}
				var item = this.GetGenerateItem().item;
				return item.isAttacker
					? user.items.GetAttackerCount() >= user.items.capacityForAttacker
					: user.items.GetCount() >= user.items.capacity;
			}
		}

		/// <summary>
		/// Gold may fill the current generated-item cycle.
		/// </summary>
		public bool isBoostItem {
			get { return isGenerateItem && available && this.GetNumOfCollectableGenerateItem() < GetGenerateItemCount(); }
		}

		/// <summary>
		/// Ends the generated-item cycle at once.
		/// </summary>
		public void BoostItem(UserModel user, DateTime collectedAt)
		{
			RestartCycle(collectedAt);
			Emit(EventType.NONE);
		}

		/// <summary>
		/// Hands the generated items to the user and starts the next cycle at collectedAt.
		/// </summary>
		public void CollectItem(UserModel user, BuildingModel building, int count, DateTime collectedAt)
		{
			var generate = this.GetGenerateItem();
			if (generate != null && count > 0) {
				user.items.Add(new ItemModel(generate.item, count));
			}
			RestartCycle(collectedAt);
			Emit(EventType.COLLECTEDITEM, count);
		}

		public bool isProducer { get { return completed && BuildingProductItemExtension.HasProductItem(this); } }

		public bool isPlant { get { return BuildingProductItemExtension.HasProductItem(this) && completed; } }

		/// <summary>
		/// A plant with nothing planted yet.
		/// </summary>
		public bool isPlantSite { get { return isPlant && !ProductItemsExtension.HasProductItem(this); } }

		/// <summary>
		/// Product slots of the building, with the passive skills of its row.
		/// </summary>
		public int GetProductItemNum()
		{
			return param.productItemNum;
		}

		/// <summary>
		/// Finished products at the head of the queue.
		/// </summary>
		public int GetCollectableProductCount()
		{
			if (m_productItem == null) {
				return 0;
			}
			int count = 0;
			while (count < m_productItem.GetItemNum() && m_productItem.isCompletedItem(this, count)) {
				count++;
			}
			return count;
		}

		public bool isCollectableProductItem { get { return GetCollectableProductCount() > 0; } }

		/// <summary>
		/// Queues a product; the first one starts now.
		/// </summary>
		public void StartProduct(UserModel user, Def<BuildingProductItemDef>.Ref item)
		{
			if (m_productItem == null) {
				m_productItem = new ProductItemModel();
			}
			m_productItem.AddReservingItem(item);
			Emit(EventType.NONE);
		}

		/// <summary>
		/// Takes the results the server rolled for the queued products.
		/// </summary>
		public void UpdateProduct(List<ProductUpgradeItemModel> products)
		{
			if (m_productItem == null) {
				m_productItem = new ProductItemModel();
			}
			m_productItem.SetProducts(products);
			Emit(EventType.NONE);
		}

		/// <summary>
		/// Finishes the running product now.
		/// </summary>
		public void BoostProduct(UserModel user)
		{
			if (m_productItem == null || m_productItem.GetItemNum() == 0) {
				return;
			}
			var startedAt = m_productItem.GetStartedAt(this);
			var elapsed = TimeSpan.FromTicks((long)((TimeProvider.time - startedAt).Ticks * (double)speedForProduce));
			var rest = (TimeSpan)m_productItem.GetItem(0).time - elapsed;
			BoostProduct(user, startedAt - rest);
		}

		/// <summary>
		/// Moves the start of the product queue to startedAt, as GetStartedAt reads it.
		/// </summary>
		public void BoostProduct(UserModel user, DateTime startedAt)
		{
			if (m_productItem == null || m_productItem.GetItemNum() == 0) {
				return;
			}
			var offset = VersionContext.IsCompatibleWith(102) ? GetCollectedAtOffset() : TimeSpan.Zero;
			m_productItem.SetStartedAt(startedAt - offset);
			Emit(EventType.NONE);
		}

		/// <summary>
		/// Hands the first count finished products to the user; the rest of the queue starts
		/// where the collected ones ended.
		/// </summary>
		public void CollectProduct(UserModel user, BuildingModel building, int count)
		{
			if (m_productItem == null) {
				return;
			}
			if (VersionContext.IsCompatibleWith(102)) {
				// The downtime so far now belongs to the products still queued.
				m_productItem.AddStartedAt(GetCollectedAtOffset());
				RestartCycle(TimeProvider.time);
			}
			for (int i = 0; i < count && m_productItem.GetItemNum() > 0; i++) {
				var item = m_productItem.GetItem(0);
				var results = m_productItem.GetResult(0);
				if (results != null) {
					foreach (var result in results) {
						user.items.Add(new ItemModel(result.item, result.count));
					}
				}
				m_productItem.AddStartedAt((TimeSpan)item.time);
				m_productItem.RemoveFirstItem();
			}
			Emit(EventType.COLLECTEDITEM, count);
		}

		#endregion

		#region Mining, fishing, hunting and attackers

		public bool isMining { get { return def.isMining; } }

		public MiningModel miningModel {
			get { return Session.current == null ? null : Session.current.minings.GetFromBuildingModel(this); }
		}

		public bool isMiningFever {
			get {
				var mining = miningModel;
				return mining != null && mining.isFever;
			}
		}

		/// <summary>
		/// Digs with one of the mining items; useGold buys the missing item with gold.
		/// </summary>
		public void StartMining(ItemDef item, bool useGold = false)
		{
			var user = owner;
			var mining = miningModel;
			if (user == null || mining == null) {
				return;
			}
			mining.lastMiningAt = TimeProvider.time;
			HttpManager.Instance.Mining(item.id, user.id, hash, useGold, response => {
				mining.depth = response.depth;
				var login = Session.current.user;
				if (response.rewards != null) {
					foreach (var reward in response.rewards) {
						reward.Apply(login);
					}
				}
				Emit(EventType.NONE, response);
			});
		}

		public List<FishingDef> fishingDefs {
			get { return Def<FishingDef>.GetAll().Where(x => x.buildingParam == buildingParam).ToList(); }
		}

		public bool isFishing { get { return completed && fishingDefs.Any(); } }

		/// <summary>
		/// The fishing under way here, or null.
		/// </summary>
		public FishingModel fish {
			get { return Session.current == null ? null : Session.current.fishings.Get(this); }
		}

		public bool isFishingBoostable {
			get {
				var current = fish;
				return current != null && current.remainingFishing > TimeSpan.Zero;
			}
		}

		/// <summary>
		/// The fishing here is over: its catch waits to be taken.
		/// </summary>
		public bool isFishingCollectable {
			get {
				var current = fish;
				return current != null && current.remainingFishing <= TimeSpan.Zero;
			}
		}

		/// <summary>
		/// Starts a fishing; one under way, or whose catch is not taken yet, is not started again.
		/// </summary>
		public void StartFishing(FishingDef fishing)
		{
			if (fish != null) {
				return;
			}
			var request = new FishingModel(this, fishing, TimeProvider.time);
			HttpManager.Instance.FishingStart(request, response => {
				SetFishing(response.fishing ?? request);
			});
		}

		public void BoostFishing()
		{
			var current = fish;
			if (current == null) {
				return;
			}
			var price = PriceModel.TimeBoostGold(current.remainingFishing);
			// The answer's currentGold brings the gold left after the boost.
			HttpManager.Instance.FishingBoost(current, (int)price.gold, response => {
				current.Boost(TimeProvider.time);
				Emit(EventType.NONE);
			});
		}

		public void FasterFishing(List<ItemModel> tickets)
		{
			var current = fish;
			if (current == null) {
				return;
			}
			HttpManager.Instance.FishingFaster(current, tickets, response => {
				owner.Pay(new PriceModel(0, 0, 0, tickets));
				SetFishing(response.fishing);
			});
		}

		/// <summary>
		/// Takes the catch of a fishing that is over: its rewards go to the player, and a new fishing can start.
		/// </summary>
		public void CollectFishing()
		{
			var current = fish;
			if (!isFishingCollectable) {
				return;
			}
			HttpManager.Instance.FishingCollect(current, response => {
				var login = Session.current.user;
				if (response.rewards != null) {
					foreach (var reward in response.rewards) {
						reward.Apply(login);
					}
				}
				if (response.events != null) {
					foreach (var data in response.events) {
						data.Invoke(login);
					}
				}
				SetFishing(null);
			});
		}

		void SetFishing(FishingModel fishing)
		{
			var fishings = Session.current.fishings;
			var current = fish;
			if (current != null) {
				fishings.Remove(current);
			}
			if (fishing != null) {
				fishings.Add(fishing);
			}
			Emit(EventType.NONE);
		}

		/// <summary>
		/// The orders of a shipping building.
		/// </summary>
		public Shippings shippings {
			get { return m_shippings ?? (m_shippings = new Shippings(this)); }
		}

		/// <summary>
		/// The hunt whose prey hides in this building, or null.
		/// </summary>
		public HuntingModel hunting {
			get {
				var hunt = Session.current == null ? null : Session.current.hunt;
				return hunt != null && hunt.building == this ? hunt : null;
			}
		}

		/// <summary>
		/// A tap that missed the prey; the building shakes.
		/// </summary>
		public void SearchHuntingTarget(UserModel user)
		{
			Emit(EventType.NONE, user);
		}

		/// <summary>
		/// A training building produces attackers in a multi-player match.
		/// </summary>
		public bool CanProductAttacker()
		{
			return completed && (def.isTrainingBuilding || def.activeSkill is GenerateAttackerActiveSkill);
		}

		/// <summary>
		/// The attacker the building trains and its level.
		/// </summary>
		public CTuple<AttackerDef, int> GetProductAttacker()
		{
			var product = buildingParam.GetProductItems().FirstOrDefault(x => x.item is SpecialistItemDef);
			return product == null ? null : CTuple.Create(((SpecialistItemDef)product.item).attacker, product.level);
		}

		#endregion

		#region Skills

		/// <summary>
		/// The passive skills of the definition that work now.
		/// </summary>
		public List<BuildingPassiveSkill> availablePassiveSkills {
			get {
				// A skill condition may read a figure that depends on the skills again; inside that
				// loop the building has no skills.
				if (def.passiveSkills == null || m_resolvingSkills) {
					return new List<BuildingPassiveSkill>();
				}
				m_resolvingSkills = true;
				try {
					return def.passiveSkills.GetAvailableSkills(owner, this).ToList();
				}
				finally {
					m_resolvingSkills = false;
				}
			}
		}

		/// <summary>
		/// The item count and item rate this building's skills add to target.
		/// </summary>
		public void GetIncreaseItemEffectedValue(BuildingModel target, out int rate, out int num)
		{
			rate = 0;
			num = 0;
			foreach (var skill in availablePassiveSkills.Where(x => x.effectedBuildingType == EffectedBuildingType.OTHER && x.IsEffected(this, target))) {
				switch (skill.descDef.identifier) {
				case PassiveSkillType.COLLECT_ITEM_PERSENT_UP:
					rate += (int)skill.skillParam.value;
					break;
				case PassiveSkillType.COLLECT_ITEM_PERSENT_DOWN:
					rate -= (int)skill.skillParam.value;
					break;
				case PassiveSkillType.COLLECT_ITEM_COUNT_UP:
					num += (int)skill.skillParam.value;
					break;
				case PassiveSkillType.COLLECT_ITEM_COUNT_DOWN:
					num -= (int)skill.skillParam.value;
					break;
				}
			}
		}

		/// <summary>
		/// This building's own skills and the skills of the buildings around that reach it.
		/// </summary>
		IEnumerable<BuildingPassiveSkill> GetPassiveSkillsOn(BuildingModel target)
		{
			foreach (var skill in availablePassiveSkills.Where(x => x.effectedBuildingType == EffectedBuildingType.SELF)) {
				yield return skill;
			}
			foreach (var supporter in supporters) {
				foreach (var skill in supporter.availablePassiveSkills.Where(x => x.effectedBuildingType == EffectedBuildingType.OTHER && x.IsEffected(supporter, target))) {
					yield return skill;
				}
			}
		}

		void CollectPassiveValues(PassiveSkillType percentUp, PassiveSkillType percentDown, PassiveSkillType countUp, PassiveSkillType countDown, out int value, out float rate)
		{
			value = 0;
			rate = 0f;
			foreach (var skill in GetPassiveSkillsOn(this)) {
				var identifier = skill.descDef.identifier;
				if (identifier == percentUp) {
					rate += skill.skillParam.value;
				} else if (identifier == percentDown) {
					rate -= skill.skillParam.value;
				} else if (identifier == countUp) {
					value += (int)skill.skillParam.value;
				} else if (identifier == countDown) {
					value -= (int)skill.skillParam.value;
				}
			}
		}

		int ApplyPassiveSkills(int baseValue, PassiveSkillType percentUp, PassiveSkillType percentDown, PassiveSkillType countUp, PassiveSkillType countDown)
		{
			if (baseValue <= 0) {
				return baseValue;
			}
			int value;
			float rate;
			CollectPassiveValues(percentUp, percentDown, countUp, countDown, out value, out rate);
			return Math.Max(0, Mathf.RoundToInt((baseValue + value) * (100f + rate) / 100f));
		}

		/// <summary>
		/// The range of the row widened by the building's own unconditional range skills.
		/// </summary>
		Vector2 GetBaseEffectRange()
		{
			var range = buildingParam.GetEffectRange();
			if (def.passiveSkills == null || range == Vector2.zero) {
				return range;
			}
			float cells = 0f;
			float rate = 0f;
			foreach (var skill in def.passiveSkills.Where(x => level >= x.level && !x.HasCondition())) {
				switch (skill.descDef.identifier) {
				case PassiveSkillType.IMPACTAREA_SPACE_COUNT_UP:
				case PassiveSkillType.IMPACTAREA_SPACE_UP:
					cells += skill.skillParam.value;
					break;
				case PassiveSkillType.IMPACTAREA_SPACE_COUNT_DOWN:
				case PassiveSkillType.IMPACTAREA_SPACE_DOWN:
					cells -= skill.skillParam.value;
					break;
				case PassiveSkillType.IMPACTAREA_SPACE_PERSENT_UP:
					rate += skill.skillParam.value;
					break;
				case PassiveSkillType.IMPACTAREA_SPACE_PERSENT_DOWN:
					rate -= skill.skillParam.value;
					break;
				}
			}
			Func<float, float> widen = r => Mathf.Max(0f, Mathf.Round((r + cells) * (100f + rate) / 100f));
			return new Vector2(widen(range.x), widen(range.y));
		}

		public bool HasActiveSkill()
		{
			return def.activeSkill != null && def.activeSkill.IsActive();
		}

		/// <summary>
		/// A building whose active skill waits for a level is locked below it.
		/// </summary>
		public bool UnlockActiveSkill()
		{
			return def.passiveSkills == null
				|| def.passiveSkills.OfType<ReleaseActiveSkillPassiveSkill>().All(x => level >= x.level);
		}

		/// <summary>
		/// The cool time after the active skill was last used.
		/// </summary>
		TimeSpan activeSkillCoolTime {
			get { return def.activeSkill == null ? TimeSpan.Zero : (TimeSpan)def.activeSkill.coolTime; }
		}

		/// <summary>
		/// How much of the cool time has passed.
		/// </summary>
		public TimeSpan activeSkillSpanTime {
			get {
				if (!DateTimeUtil.IsValid(m_activeSkillInvokeAt)) {
					return activeSkillCoolTime;
				}
				var elapsed = TimeProvider.time - m_activeSkillInvokeAt;
				if (elapsed < TimeSpan.Zero) {
					return TimeSpan.Zero;
				}
				return elapsed > activeSkillCoolTime ? activeSkillCoolTime : elapsed;
			}
		}

		public TimeSpan activeSkillRemainings { get { return activeSkillCoolTime - activeSkillSpanTime; } }

		/// <summary>
		/// The cool time passed, in percent.
		/// </summary>
		public float GetCoolTimeRate()
		{
			var total = activeSkillCoolTime.TotalSeconds;
			return total <= 0 ? 100f : (float)(activeSkillSpanTime.TotalSeconds / total * 100.0);
		}

		public void SetActiveSkillCoolTimeStart(DateTime time)
		{
			m_activeSkillInvokeAt = time;
			IsDisplayingActiveSkillBalloon = false;
			Emit(EventType.NONE);
		}

		/// <summary>
		/// Ends the cool time at once.
		/// </summary>
		public void BoostActiveSkill()
		{
			m_activeSkillInvokeAt = TimeProvider.time - activeSkillCoolTime;
			Emit(EventType.NONE);
		}

		/// <summary>
		/// The skill balloon shows while the skill waits to be used.
		/// </summary>
		public bool IsDisplayingActiveSkillBalloon { get; set; }

		/// <summary>
		/// Gives the skill back when its use was called off, so the balloon shows again.
		/// </summary>
		public void PrepareActiveSkill()
		{
			IsDisplayingActiveSkillBalloon = true;
			Emit(EventType.NONE);
		}

		/// <summary>
		/// The skill is unlocked, the building works and the cool time is over; with a user, the
		/// skill must also accept that user.
		/// </summary>
		public bool CanInvokeActiveSkill(UserModel user = null)
		{
			if (!HasActiveSkill() || !UnlockActiveSkill() || !available) {
				return false;
			}
			if (activeSkillRemainings > TimeSpan.Zero) {
				return false;
			}
			return user == null || def.activeSkill.IsInvocable(user, this);
		}

		public AttackDefenseBuildingPassiveSkill.AttackDefenseBuildingSkillParam GetDefenseSkillParam()
		{
			if (def.passiveSkills == null) {
				return null;
			}
			var skill = def.passiveSkills.OfType<AttackDefenseBuildingPassiveSkill>().FirstOrDefault();
			return skill == null ? null : skill.GetCustomSkillParam<AttackDefenseBuildingPassiveSkill.AttackDefenseBuildingSkillParam>();
		}

		public AttackDefenseBuildingPassiveSkill.AttackDefenseBuildingSkillParam defenseParam { get { return GetDefenseSkillParam(); } }

		/// <summary>
		/// An available prevention building keeps the happening type away from what it reaches.
		/// </summary>
		public bool InPreventionHappening(HappeningType type)
		{
			return new[] { this }.Concat(supporters).Where(x => x.available)
				.Any(x => x.availablePassiveSkills.OfType<HappeningPreventionPassiveSkill>()
					.Any(s => s.IsEffected(x, this) && s.GetCustomSkillParam<HappeningPreventionPassiveSkill.HappeningSkillParam>().happeningTypes.Contains(type)));
		}

		#endregion

		#region Abilities and damage

		public BuildingAbilities abilities {
			get { return m_abilities ?? (m_abilities = new BuildingAbilities()); }
		}

		public DefenseBuildingAbilityModel defenseBuildingAbility {
			get { return abilities.OfType<DefenseBuildingAbilityModel>().FirstOrDefault(); }
		}

		public GenerateAttackerAbilityModel generateAttackerAbility {
			get { return abilities.OfType<GenerateAttackerAbilityModel>().FirstOrDefault(); }
		}

		public int hp {
			get { return m_hitPoint < 0 ? buildingParam.hp : (int)m_hitPoint; }
			set { m_hitPoint = Mathf.Clamp(value, 0, buildingParam.hp); }
		}

		public void AddDamage(int damage)
		{
			hp = hp - damage;
		}

		/// <summary>
		/// What is left of the building, in percent.
		/// </summary>
		public int DestroyPercent()
		{
			var max = buildingParam.hp;
			return max <= 0 ? 0 : hp * 100 / max;
		}

		/// <summary>
		/// Knocked out by attackers; it comes back by itself as the hit points recover.
		/// </summary>
		public void Breakdown(DateTime time, string abilityHash)
		{
			var seconds = buildingParam.hp / Math.Max(0.001f, ConstantsDef.Instance.buildingRecoverySpeed);
			abilities.Add(new BrokenBuildingAbilityModel(time, time.AddSeconds(seconds), abilityHash));
			hp = 0;
			Emit(EventType.BROKEN);
		}

		/// <summary>
		/// Wrecked by a monster; it stays so until it is repaired.
		/// </summary>
		public void Broken(string abilityHash)
		{
			abilities.Add(new MonsterBrokenBuildingAbilityModel(TimeProvider.time, abilityHash));
			Emit(EventType.BROKEN);
		}

		/// <summary>
		/// Back in working order after a breakdown; the time lost does not count towards coins.
		/// </summary>
		public void Recovery()
		{
			var offset = GetCollectedAtOffset();
			foreach (var broken in abilities.OfType<BrokenBuildingAbilityModel>().ToList()) {
				abilities.Remove(broken);
			}
			m_collectedAt += offset - GetCollectedAtOffset();
			m_hitPoint = -1;
			Emit(EventType.RECOVERY);
		}

		/// <summary>
		/// Out of order after an attack; with includeRepairable, also wrecked until repaired.
		/// </summary>
		public bool IsBrokenRestore(bool includeRepairable = false)
		{
			return abilities.Any(x => x is BrokenBuildingAbilityModel || (includeRepairable && x is RepairableAbilityModel));
		}

		public bool IsRepairable()
		{
			return abilities.OfType<RepairableAbilityModel>().Any();
		}

		public PriceModel RepairPrice()
		{
			return new PriceModel(buildingParam.repairCoin, 0, 0);
		}

		/// <summary>
		/// A defense building starts sending defenders.
		/// </summary>
		public void StartDefense()
		{
			Emit(EventType.ATTACKER_DEFENSE);
		}

		/// <summary>
		/// The defense is running and has defenders left to send.
		/// </summary>
		public bool canCreateNextDefender {
			get {
				var ability = defenseBuildingAbility;
				var param = GetDefenseSkillParam();
				return ability != null && param != null && ability.completedAt > TimeProvider.time
					&& ability.createDefenderCount < param.GetTotalAttackerCount();
			}
		}

		/// <summary>
		/// The kind of building, as attackers choose their targets.
		/// </summary>
		public AttackerAttackableTypes GetAttackableType()
		{
			if (def.type.isHead) {
				return AttackerAttackableTypes.HEAD_OFFICE;
			}
			if (this.IsPeopleSupplier()) {
				return AttackerAttackableTypes.RESIDENTIAL;
			}
			if (this.IsCoinSupplier()) {
				return AttackerAttackableTypes.COMMERCIAL;
			}
			if (HasGenerateItem() || BuildingProductItemExtension.HasProductItem(this)) {
				return AttackerAttackableTypes.INDUSTRIAL;
			}
			if (def.isKindOfRoad || this.IsElectricitySupplier() || this.IsWaterSupplier()) {
				return AttackerAttackableTypes.INFRASTRUCTURE;
			}
			return AttackerAttackableTypes.DUMMY;
		}

		public int obstacleHp {
			get {
				var blank = this as BlankBuildingModel;
				return blank == null ? 0 : blank.hp;
			}
		}

		public int obstacleMaxHp {
			get {
				var blank = this as BlankBuildingModel;
				return blank == null ? 0 : blank.maxHp;
			}
		}

		/// <summary>
		/// The obstacle's hit points before the last blow.
		/// </summary>
		public int prevObstacleHp { get { return m_prevObstacleHp; } }

		public void DamageToObstacle(int damage)
		{
			var blank = this as BlankBuildingModel;
			if (blank == null) {
				return;
			}
			m_prevObstacleHp = blank.hp;
			blank.DamageToObstacle(damage);
		}

		#endregion

		#region Happenings and buyout

		/// <summary>
		/// The happening under way here, while the session still runs it; one the login brought is
		/// found by this building's hash.
		/// </summary>
		public HappeningModel happening {
			get {
				var happenings = Session.current != null ? Session.current.happenings : null;
				if (happenings == null) {
					return null;
				}
				if (m_happening == null || !happenings.Contains(m_happening)) {
					m_happening = happenings.OfType<BuildingHappeningModel>().FirstOrDefault(x => x.buildingHash == hash);
				}
				return m_happening;
			}
		}

		public bool hasHappening { get { return happening != null; } }

		public HappeningModel happeningEffect { get { return happening; } }

		public bool hasHappeningEffect { get { return happeningEffect != null; } }

		public void StartHappening(BuildingHappeningModel happening)
		{
			m_happening = happening;
			if (!Session.current.happenings.Contains(happening)) {
				Session.current.happenings.Add(happening);
			}
			Emit(EventType.NONE);
		}

		/// <summary>
		/// Buildings in reach whose happening this building's skill can end.
		/// </summary>
		public IEnumerable<BuildingModel> GetRescueBuildings()
		{
			if (def.activeSkill == null) {
				return Enumerable.Empty<BuildingModel>();
			}
			var area = this.GetEffectArea();
			return others.Where(x => x.hasHappening && def.IsRescuableHappening(x.happening.type) && area.IsCollided(x.GetArea())).ToList();
		}

		/// <summary>
		/// Other buildings whose skill can end this building's happening.
		/// </summary>
		public IEnumerable<BuildingModel> rescueBuildings {
			get {
				if (!hasHappening) {
					return Enumerable.Empty<BuildingModel>();
				}
				var type = happening.type;
				var area = this.GetArea();
				return others.Where(x => x.available && x.def.IsRescuableHappening(type) && x.GetEffectArea().IsCollided(area)).ToList();
			}
		}

		public bool hasRescueBuilding { get { return rescueBuildings.Any(); } }

		public bool IsPossibleToBuyout(UserModel user)
		{
			if (user == null || IsOwned(user) || Session.current == null || !Session.current.isMulti) {
				return false;
			}
			if (!completed || def.isReleasable || def.isKindOfRoad || def.type.isHead || buildingParam.buyoutCoin <= 0) {
				return false;
			}
			return !toBePromotedOrRemoved && !this.IsLocked() && !IsTargeting();
		}

		/// <summary>
		/// The time is the building's own, whoever buys it out.
		/// </summary>
		public TimeSpan GetBuyoutTime(UserModel buyer = null)
		{
			if (m_forceBuyoutCompletable) {
				return TimeSpan.Zero;
			}
			return (TimeSpan)param.buyoutTime;
		}

		/// <summary>
		/// A buyout price change running over the building doubles the coins.
		/// </summary>
		public PriceModel buyoutPrice {
			get {
				var price = param.buyoutPrice;
				var session = Session.current;
				if (session != null && session.abilities.OfType<ChangeBuyoutRateAbilityModel>()
						.Any(x => x.completedAt > TimeProvider.time && x.area.Contains(this.GetArea()))) {
					return new PriceModel((int)price.coin * 2, (int)price.gold, (int)price.point);
				}
				return price;
			}
		}

		public void ForceBuyoutCompletable()
		{
			m_forceBuyoutCompletable = true;
		}

		#endregion

		#region Assets

		public AssetLocation baseAsset {
			get { return def.GetBaseAsset(completed, m_rotation, level - 1, isLower, roadConnectivity, roadConnectivity); }
		}

		public AssetLocation materialAsset {
			get { return def.GetMaterialAsset(completed, m_rotation, level - 1, isLower); }
		}

		/// <summary>
		/// The base and material pairs the building may show: as it is now, finished, and broken.
		/// </summary>
		public IEnumerable<STuple<AssetLocation, AssetLocation>> GetRequiredAssets()
		{
			yield return STuple.Create(baseAsset, materialAsset);
			if (!completed) {
				yield return STuple.Create(
					def.GetBaseAsset(true, m_rotation, level - 1, isLower, roadConnectivity, roadConnectivity),
					def.GetMaterialAsset(true, m_rotation, level - 1, isLower));
			}
			if (!def.isKindOfRoad && !def.isObject) {
				yield return STuple.Create(def.GetBrokenBaseAsset(m_rotation, isLower), def.GetBrokenMaterialAsset(m_rotation, isLower));
			}
		}

		/// <summary>
		/// One bit for each side with a road of the same kind: +x, +y, -x, -y.
		/// </summary>
		int roadConnectivity {
			get {
				if (!def.isKindOfRoad) {
					return 0;
				}
				var buildings = parent;
				if (buildings == null) {
					return 0;
				}
				int bits = 0;
				for (int i = 0; i < s_directions.Length; i++) {
					var next = buildings.GetAt(pos + s_directions[i]);
					if (next != null && next.def.isKindOfRoad && next.isWaterway == isWaterway) {
						bits |= 1 << i;
					}
				}
				return bits;
			}
		}

		#endregion
	}
}
