using System.Collections.Generic;
using UnityEngine;

namespace President.Attackers
{
	/// <summary>
	/// A polyline of grid points that is read by the distance travelled along it.
	/// </summary>
	public class Path
	{
		private readonly List<Vector2> m_points;
		private readonly List<float> m_distances = new List<float>();

		public Path(List<Vector2> points)
		{
			m_points = points != null ? new List<Vector2>(points) : new List<Vector2>();
			var total = 0f;
			for (var i = 0; i < m_points.Count; i++)
			{
				if (i > 0) total += (m_points[i] - m_points[i - 1]).magnitude;
				m_distances.Add(total);
			}
			length = total;
		}

		public float length { get; private set; }

		/// <summary>The point at a distance from the start, held at the ends.</summary>
		public Vector2 GetByDistance(float distance)
		{
			if (m_points.Count == 0) return Vector2.zero;
			if (distance <= 0f) return m_points[0];
			if (distance >= length) return m_points[m_points.Count - 1];

			for (var i = 1; i < m_points.Count; i++)
			{
				if (distance <= m_distances[i])
				{
					var segment = m_distances[i] - m_distances[i - 1];
					var t = segment > 0f ? (distance - m_distances[i - 1]) / segment : 0f;
					return Vector2.Lerp(m_points[i - 1], m_points[i], t);
				}
			}
			return m_points[m_points.Count - 1];
		}

		/// <summary>
		/// The way the path goes around a distance: the point delta further on minus the point at
		/// distance. At the end of the path the last stretch is used instead.
		/// </summary>
		public Vector2 GetDiffByDistance(float distance, float delta)
		{
			var diff = GetByDistance(distance + delta) - GetByDistance(distance);
			if (diff == Vector2.zero && length > 0f)
			{
				diff = GetByDistance(distance) - GetByDistance(distance - delta);
			}
			return diff;
		}
	}
}
