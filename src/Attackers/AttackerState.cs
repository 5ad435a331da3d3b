using UnityEngine;
using President.Grid;
using President.Models;

namespace President.Attackers
{
	/// <summary>
	/// One behaviour of an attacker on the grid. The states are components of the Attacker; only
	/// the one Attacker.TryEnter chose is enabled, and enabling it starts it.
	/// </summary>
	public abstract class AttackerState : MonoBehaviour
	{
		/// <summary>How far in front of the ground, in depth units, attackers are drawn.</summary>
		protected const float Depth = -30f;
		/// <summary>Grid cells per second that an attacker walks.</summary>
		protected const float Speed = 2f;

		private Attacker m_attacker;

		protected Attacker attacker
		{
			get { return m_attacker ?? (m_attacker = GetComponent<Attacker>()); }
		}

		protected AttackerModel model
		{
			get { return attacker.model; }
		}

		protected virtual void OnEnable()
		{
			if (attacker == null || attacker.model == null) return;
			EnterImpl();
		}

		protected virtual void EnterImpl()
		{
		}

		/// <summary>Puts the attacker on a grid position.</summary>
		protected void PlaceAt(Vector2 grid)
		{
			transform.position = GridFacade.GridToWorld(grid) + new Vector3(0f, 0f, Depth);
		}

		/// <summary>The grid position the attacker is drawn at now.</summary>
		protected Vector2 drawnGridPos
		{
			get { return GridFacade.WorldToGrid(transform.position); }
		}

		/// <summary>Turns the attacker to look along a grid direction.</summary>
		protected void Face(Vector2 direction)
		{
			if (direction.sqrMagnitude < 0.0001f) return;
			attacker.rotation = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		}

		/// <summary>Walks towards a grid position; true once it is reached.</summary>
		protected bool WalkTowards(Vector2 target)
		{
			var from = drawnGridPos;
			var diff = target - from;
			var step = Speed * Time.deltaTime;
			if (diff.magnitude <= step)
			{
				PlaceAt(target);
				return true;
			}
			Face(diff);
			PlaceAt(from + diff.normalized * step);
			return false;
		}
	}
}
