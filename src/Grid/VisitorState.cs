using System.Collections;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// One behaviour of a visiting friend's avatar. Each state is a component of the Visitor that
	/// exists only while the state runs, so a visitor has at most one.
	/// </summary>
	[DestroyableState]
	public abstract class VisitorState : State<Visitor>
	{
		/// <summary>Grid cells per second a visitor walks.</summary>
		protected const float WalkSpeed = 1.5f;

		protected Visitor visitor
		{
			get { return manager; }
		}

		/// <summary>Plays an animation of the visitor's model, when it has loaded.</summary>
		protected void Play(string name)
		{
			var animator = visitor.animator;
			if (animator != null) animator.CrossFade(name, 0.2f);
		}

		/// <summary>The grid position the visitor stands on.</summary>
		protected Vector2 gridPos
		{
			get { return GridFacade.WorldToGrid(visitor.transform.position); }
		}

		/// <summary>Walks straight to the cell in front of a building, facing the way it goes.</summary>
		protected IEnumerator WalkTo(BuildingModel target)
		{
			if (target == null) yield break;
			var to = target.pos + new Vector2(-0.5f, -0.5f);
			var depth = visitor.transform.position.z - GridFacade.GridToWorld(gridPos).z;

			Play("Walk");
			while (true)
			{
				var from = gridPos;
				var diff = to - from;
				var step = WalkSpeed * Time.deltaTime;
				if (diff.magnitude <= step) break;
				Face(diff);
				var next = from + diff.normalized * step;
				visitor.transform.position = GridFacade.GridToWorld(next) + new Vector3(0f, 0f, depth);
				yield return null;
			}
			visitor.transform.position = GridFacade.GridToWorld(to) + new Vector3(0f, 0f, depth);
			visitor.currentBuildingModel = target;
		}

		/// <summary>Turns the visitor to a grid direction.</summary>
		protected void Face(Vector2 direction)
		{
			if (direction.sqrMagnitude < 0.0001f) return;
			var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			visitor.transform.localRotation = Quaternion.identity;
			visitor.transform.Rotate(-30f, 0f, 0f);
			visitor.transform.Rotate(0f, 45f + angle, 0f);
		}
	}
}
