/*
 * Models one monster that drifts toward negative x at a speed set by its definition. It collides
 * with the user's buildings each time its grid cell changes. The position is not stored
 * continuously: it is derived from an anchor point plus the time elapsed since m_lastExecTime, and
 * Attack and Pass move that anchor. Each state change is raised through OnEvent with an EventType.
 * Buildings already hit are kept as references so that each one is hit once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using President;

using Random = System.Random;

namespace President.Models
{
	/// <summary>
	/// 怪獣
	/// </summary>
	[Describe("ランブルパニックの一カテゴリである怪獣についてのModelです。")]
	public class MonsterModel : ModelBase
	{
		/// <summary>
		/// 定義ID
		/// </summary>
		[SerializableField("monsterId")]
		protected Def<MonsterDef>.Ref m_monsterId;
		/// <summary>
		/// X座標
		/// </summary>
		[SerializableField("x")]
		protected XorFloat m_x;
		/// <summary>
		/// Y座標
		/// </summary>
		[SerializableField("y")]
		protected XorFloat m_y;
		/// <summary>
		/// グリッド上の座標
		/// </summary>
		Vector2 m_gridPos;
		/// <summary>
		/// 開始日時
		/// </summary>
		[SerializableField("startedAt", "生成時間")]
		protected DateTime m_startedAt;
		/// <summary>
		/// 最終行動の日時
		/// </summary>
		[SerializableField("lastExecTime", "最終更新時間")]
		protected DateTime m_lastExecTime;
		/// <summary>
		/// 乱数のシード値
		/// </summary>
		[SerializableField("seed", "ターゲット計算用Seed")]
		protected XorInt m_seed;
		/// <summary>
		/// 破壊の対象としている建物
		/// </summary>
		[SerializableField("actBuilding", "破壊行動中の建物")]
		protected CollectionManager<BuildingModel>.Ref m_actBuilding;
		/// <summary>
		/// ぶつかって壊した建物一覧
		/// </summary>
		[SerializableField("collidedBuildings", "ぶつかって壊した建物一覧")]
		[Optional]
		protected List<CollectionManager<BuildingModel>.Ref> m_collidedBuildings;

		/// <summary>
		/// 生成
		/// </summary>
		public MonsterModel()
		{
			m_collidedBuildings = new List<CollectionManager<BuildingModel>.Ref>();
		}

		/// <summary>
		/// 指定情報で生成
		/// </summary>
		/// <param name="def">定義</param>
		/// <param name="pos">座標</param>
		/// <param name="start">開始時刻</param>
		public MonsterModel(MonsterDef def, Vector2 pos, DateTime start, int seed)
		{
			m_collidedBuildings = new List<CollectionManager<BuildingModel>.Ref>();
			m_monsterId = def.Reference;
			m_x = pos.x;
			m_y = pos.y;
			// The grid cell is the position truncated to integers; for example, (3.7, 2.2) gives
			// (3, 2). CheckGridPos compares against this value to detect a cell change.
			m_gridPos = new Vector2((int)pos.x, (int)pos.y);
			// Both times start equal, so movingDistance is zero at construction.
			m_startedAt = m_lastExecTime = start;
			m_seed = seed;
		}

		/// <summary>
		/// The event starts with an empty handler, so raising it needs no null check when nothing
		/// has subscribed.
		/// </summary>
		public event Action<Event> OnEvent = x => { };
		public class Event {
			public EventType type;
			public MonsterModel source;
			public object param;
			
			public Event(EventType type, MonsterModel source, object param = null) 
			{
				this.type = type;
				this.source = source;
				this.param = param;
			}
		}

		public enum EventType {
			CREATE,
			MOVE,
			ATTACK,
			PASS,
			DESTRUCTION,
			BEAT,
			LEFT,
			REMOVE
		}

		/// <summary>
		/// 定義
		/// </summary>
		public MonsterDef def
		{
			get
			{
				return m_monsterId.Value;
			}
		}
		/// <summary>
		/// 座標
		/// </summary>
		public Vector2 pos
		{
			get
			{
				return new Vector2(m_x, m_y) + movingDistance;
			}
		}
		/// <summary>
		/// 矩形エリア
		/// </summary>
		public RectArea rect
		{
			get
			{
				return new RectArea(pos, def.shape);
			}
		}
		/// <summary>
		/// 乱数のシード値
		/// </summary>
		public Random rand
		{
			get
			{
				// Each read creates a new Random seeded from m_seed. Every ChooseBuilding call
				// therefore starts the same sequence and picks the same index from the same
				// candidate list.
				return new Random(m_seed);
			}
		}
		/// <summary>
		/// 破壊の対象としている建物
		/// </summary>
		public BuildingModel actBuilding
		{
			get
			{
				return m_actBuilding == null ? null : m_actBuilding.GetValue(Session.current.user.buildings);
			}
		}
		/// <summary>
		/// 破壊済みの建物一覧
		/// </summary>
		public List<BuildingModel> collidedBuildings
		{
			get
			{
				return m_collidedBuildings.Select(x => x.GetValue(Session.current.buildings)).ToList();
			}
		}
		/// <summary>
		/// 攻撃中か
		/// </summary>
		public bool isAttack
		{
			get
			{
				return actBuilding != null;
			}
		}
		/// <summary>
		/// 移動中か
		/// </summary>
		public bool isMove
		{
			get
			{
				return actBuilding == null;
			}
		}
		/// <summary>
		/// 移動距離
		/// </summary>
		public Vector2 movingDistance
		{
			get
			{
				// The elapsed seconds since the anchor are divided by the negated seconds of
				// def.speed. For example, a speed of 4 seconds and 10 seconds elapsed give a shift
				// of -2.5 along x. The y coordinate is never shifted.
				return Vector2.right * (float)((TimeProvider.time - m_lastExecTime).TotalSeconds / -def.speed.TotalSeconds);
			}
		}

		/// <summary>
		/// 指定のユーザーで破壊対象になる建物を取得
		/// </summary>
		public BuildingModel ChooseBuilding(UserModel user)
		{
			return UnityUtils.Choose(user.buildings.Where(x => def.targetType == x.def.type), rand);
		}

		/// <summary>
		/// グリッド座標を確認して、前回から異なっていたら移動当たり判定を行う
		/// </summary>
		public void CheckGridPos(UserModel user)
		{
			// The cell comes from truncating the derived position, so collision runs only when a
			// new cell is entered. MOVE is raised after MoveCollide, so any ATTACK or PASS for
			// that step comes first.
			var newGridPos = new Vector2((int)pos.x, (int)pos.y);
			if (m_gridPos != newGridPos) {
				m_gridPos = newGridPos;
				MoveCollide(user);
				OnEvent(new Event(EventType.MOVE, this));
			}
		}

		/// <summary>
		/// 移動に伴う当たり判定
		/// </summary>
		/// <param name="user"></param>
		void MoveCollide(UserModel user)
		{
			var buildings = user.buildings.Where(x => x.GetArea().IsCollided(rect));
			foreach (var building in buildings) {
				// Buildings already in the collided list are skipped. A building whose type
				// matches the definition's target type is attacked; any other building is passed
				// with a freshly generated hash.
				if (!collidedBuildings.Contains(building)) {
					if (def.targetType == building.def.type) {
						Attack(building, TimeProvider.time);
					}
					else {
						Pass(building, TimeProvider.time, HashGenerator.defaultGenerator.Generate());
					}
				}
			}
		}

		/// <summary>
		/// 出現
		/// </summary>
		public void Appear()
		{
			OnEvent(new Event(EventType.CREATE, this));
		}
		/// <summary>
		/// 通過
		/// </summary>
		public void Pass(BuildingModel building, DateTime time, string abilityHash)
		{
			building.Broken(abilityHash);
			m_actBuilding = new CollectionManager<BuildingModel>.Ref(building);
			// m_x takes the derived position before m_lastExecTime is reset. In the other order,
			// the movement since the last anchor would be lost.
			m_x = pos.x;
			m_lastExecTime = time;
			m_collidedBuildings.Add(new CollectionManager<BuildingModel>.Ref(building));
			OnEvent(new Event(EventType.PASS, this, building));
		}
		/// <summary>
		/// 攻撃
		/// </summary>
		public void Attack(BuildingModel building, DateTime time)
		{
			m_x = pos.x;
			m_lastExecTime = time;
			m_collidedBuildings.Add(new CollectionManager<BuildingModel>.Ref(building));
			m_actBuilding = new CollectionManager<BuildingModel>.Ref(building);
			OnEvent(new Event(EventType.ATTACK, this, building));
		}
		/// <summary>
		/// 撃破
		/// </summary>
		public void Destruction(BuildingModel building)
		{
			OnEvent(new Event(EventType.DESTRUCTION, this, building));
		}
		/// <summary>
		/// 撃破
		/// </summary>
		public void Beat()
		{
			OnEvent(new Event(EventType.BEAT, this));
		}
		/// <summary>
		/// 離脱
		/// </summary>
		public void Left()
		{
			OnEvent(new Event(EventType.LEFT, this));
		}
		/// <summary>
		/// 終了
		/// </summary>
		public void Remove()
		{
			OnEvent(new Event(EventType.REMOVE, this));
		}
	}
}
