using System.Collections.Generic;
using UnityEngine;
using President.Models;
using President.Attackers;

namespace President.Grid
{
    /// <summary>
    /// Moves along a grid path by distance travelled. SetPosition turns a distance into a world
    /// position plus a fixed offset, and into a facing angle from the path's direction there.
    /// Movement counts as finished once the distance reaches the path length.
    /// </summary>
    public class AttackerMovement
    {
        private readonly BuildingModel m_targetBuilding;
        private readonly Vector3 m_offset;
        private readonly float m_lastOffset;

        private float m_current;
        private float m_length;
        private int m_currentPathNum;
        private Path m_path;

        public AttackerMovement(Vector3 offset, bool isHuman, List<Vector2> path)
        {
            m_offset = offset;
            m_lastOffset = isHuman ? 0.3f : 0;
            m_currentPathNum = 0;

            m_path = new Path(path);
            // The length is read once here, so isFinished compares against the path as built.
            m_length = m_path.length;
        }

        Vector3 gridPosition
        {
            get{
                return m_path.GetByDistance(m_current);
            }
        }

        public bool isFinished
        {
            get{ return m_current >= m_length; }
        }

        public void SetPosition(float value, out Vector3 position, out float angle)
        {
            m_current = value;
            position = GridFacade.GridToWorld(gridPosition) + m_offset;
            var direction = m_path.GetDiffByDistance(m_current, 0.5f);
            // Converts the direction to degrees, counterclockwise from +x; for example, a
            // direction of (0, 1) gives 90 and (-1, 0) gives 180.
            angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }

        public Vector3 GetCurrentGrid()
        {
            return gridPosition;
        }
    }
}
