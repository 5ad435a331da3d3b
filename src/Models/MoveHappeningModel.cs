using System;
using System.Collections.Generic;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// A trouble that walks through the city, a monster: it heads for a target, breaks the
	/// buildings on its way and attacks the one it reaches.
	/// </summary>
	[SubClass(HappeningTargetType.MOVABLE)]
	public class MoveHappeningModel : HappeningModel
	{
		/// <summary>
		/// Where the monster is, where it heads, since when, and whether it attacks.
		/// </summary>
		public class MoveHappeningStatus
		{
			[SerializableField("x")]
			public XorFloat x;

			[SerializableField("y")]
			public XorFloat y;

			[SerializableField("targetX")]
			public XorFloat targetX;

			[SerializableField("targetY")]
			public XorFloat targetY;

			[SerializableField("time"), Optional]
			public DateTime time;

			[SerializableField("isAttack"), Optional]
			public bool isAttack;

			public MoveHappeningStatus()
			{
			}

			public MoveHappeningStatus(float x, float y, float targetX, float targetY, DateTime time, bool isAttack)
			{
				this.x = x;
				this.y = y;
				this.targetX = targetX;
				this.targetY = targetY;
				this.time = time;
				this.isAttack = isAttack;
			}
		}

		[SerializableField("status")]
		protected MoveHappeningStatus m_status = new MoveHappeningStatus();

		[SerializableField("attackValue"), Optional]
		protected XorInt m_attackValue;

		[SerializableField("attackBuilding"), Optional]
		protected CollectionManager<BuildingModel>.Ref m_attackBuilding;

		public MoveHappeningModel()
		{
		}

		public MoveHappeningModel(HappeningParamDef param, MoveHappeningStatus status, int userHappeningId, int attackValue, List<Reward> rewards, FriendReward friendReward)
			: base(param, status.time, userHappeningId, rewards, friendReward)
		{
			m_status = status;
			m_attackValue = attackValue;
		}

		public MoveHappeningStatus status
		{
			get { return m_status; }
		}

		public Vector2 pos
		{
			get { return new Vector2(m_status.x, m_status.y); }
		}

		public Vector2 target
		{
			get { return new Vector2(m_status.targetX, m_status.targetY); }
		}

		public bool isAttack
		{
			get { return m_status.isAttack; }
		}

		public int attackValue
		{
			get { return m_attackValue; }
		}

		/// <summary>
		/// The building the monster attacks; null while it walks.
		/// </summary>
		public override BuildingModel building
		{
			get { return m_attackBuilding != null && Session.current != null ? m_attackBuilding.GetValue(Session.current.buildings) : null; }
		}

		public void Move(DateTime time, int x, int y)
		{
			m_status.x = x;
			m_status.y = y;
			m_status.time = time;
		}

		/// <summary>
		/// The monster stops at the building and attacks it.
		/// </summary>
		public void Attack(BuildingModel building, DateTime time)
		{
			m_attackBuilding = building.Reference();
			m_status.isAttack = true;
			m_status.time = time;
		}

		/// <summary>
		/// The building the monster attacks is wrecked; the monster walks on.
		/// </summary>
		public void Destruction(string abilityHash)
		{
			var attacked = building;
			if (attacked != null && Session.current != null)
			{
				using (Session.current.buildings.Modify(attacked))
				{
					attacked.Broken(abilityHash);
				}
			}
			m_attackBuilding = null;
			m_status.isAttack = false;
		}

		/// <summary>
		/// The monster walks through the building and breaks it.
		/// </summary>
		public void Pass(BuildingModel building, string abilityHash)
		{
			if (building == null || Session.current == null) return;
			using (Session.current.buildings.Modify(building))
			{
				building.Broken(abilityHash);
			}
		}
	}
}
