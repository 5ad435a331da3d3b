/*
 * Pools grid tiles by Type. Acquire reuses a pooled tile or creates one, activates it and tracks
 * it as active. RequestDiscard hides an active tile and holds it aside until CommitDiscard pushes
 * it back onto its type's stack. Tiles discarded in a batch are therefore not handed out again
 * before the commit. Clear destroys every tile in all three collections.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// Pool of the tiles drawn on the grid. Acquire takes one of a type (from Resources
	/// "GridEffects/&lt;type&gt;"); discarded tiles are kept hidden until CommitDiscard returns them.
	/// </summary>
	public class GridEffects
	{
		public enum Type
		{
			GROUND_EFFECT,
			GROUND_EFFECT_FOR_EXTEND,
			AREA_EDGE,
			LINE,
		}

		private readonly Transform m_root;
		/// <summary>
		/// Stacks of free tiles, one per type.
		/// </summary>
		private readonly Dictionary<Type, Stack<GridEffect>> m_pool = new Dictionary<Type, Stack<GridEffect>>();
		/// <summary>
		/// Tiles that have been handed out and not yet discarded.
		/// </summary>
		private readonly HashSet<GridEffect> m_active = new HashSet<GridEffect>();
		private readonly List<GridEffect> m_discarded = new List<GridEffect>();

		public GridEffects(Transform root)
		{
			m_root = root;
		}

		public T Acquire<T>(Type type) where T : GridEffect
		{
			Stack<GridEffect> pool;
			T effect = null;
			if (m_pool.TryGetValue(type, out pool))
			{
				// Pops until it finds a tile of component type T or the stack is empty.
				while (pool.Count > 0 && effect == null)
				{
					effect = pool.Pop() as T;
				}
			}
			if (effect == null)
			{
				effect = Create<T>(type);
			}

			// The type is stored on the tile so that CommitDiscard can put it back on the right
			// stack.
			effect.type = type;
			effect.gameObject.SetActive(true);
			m_active.Add(effect);
			return effect;
		}

		/// <summary>Hides a tile; it is reused after CommitDiscard.</summary>
		public void RequestDiscard(GridEffect effect)
		{
			// Tiles that are not active, whether already discarded or never acquired here, are
			// ignored, so a second discard does nothing.
			if (effect == null || !m_active.Remove(effect)) return;
			effect.gameObject.SetActive(false);
			m_discarded.Add(effect);
		}

		public void CommitDiscard()
		{
			foreach (var effect in m_discarded)
			{
				// Tiles destroyed in the meantime are dropped instead of pooled.
				if (!effect) continue;
				Stack<GridEffect> pool;
				if (!m_pool.TryGetValue(effect.type, out pool))
				{
					pool = new Stack<GridEffect>();
					m_pool[effect.type] = pool;
				}
				pool.Push(effect);
			}
			m_discarded.Clear();
		}

		/// <summary>Removes every tile, used or pooled.</summary>
		public void Clear()
		{
			// ToList takes a snapshot before anything is destroyed; the collections are emptied
			// afterwards.
			foreach (var effect in m_active.Concat(m_discarded).Concat(m_pool.Values.SelectMany(x => x)).ToList())
			{
				if (effect) Object.Destroy(effect.gameObject);
			}
			m_active.Clear();
			m_discarded.Clear();
			m_pool.Clear();
		}

		private T Create<T>(Type type) where T : GridEffect
		{
			GameObject go;
			// For Type.LINE this loads "GridEffects/LINE", since the enum converts to its name.
			var prefab = Resources.Load("GridEffects/" + type, typeof(GameObject)) as GameObject;
			if (prefab != null)
			{
				go = (GameObject)Object.Instantiate(prefab);
			}
			else
			{
				// Without a prefab the tile is an empty object named after the type, and T is
				// added to it below.
				go = new GameObject(type.ToString());
			}
			go.transform.parent = m_root;
			// The scale is reset to one after the tile is parented under m_root.
			go.transform.localScale = Vector3.one;
			return go.GetComponent<T>() ?? go.AddComponent<T>();
		}
	}
}
