/*
 * Grid contracts: an enum that orders the layers, plus interfaces for colour, owned buildings, mob
 * paths and movement along those paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President;

namespace President.Grid {
    /// <summary>
    /// Values are implicit, from BUILDING_EFFECT at 0 to BG at 6, so reordering the members shifts
    /// every stored or compared number.
    /// </summary>
    public enum GridLayer {
		BUILDING_EFFECT,
		BUILDING,
		GROUND_EFFECT_2,
		GROUND_EFFECT,
		GROUND,
		BG_EFFECT,
		BG,
    }

    public interface IColorProvider {
        ColorContainer color { get; }
    }

    public interface IHasBuildings {
        IEnumerable<Building> buildings { get; }
    }

    public interface IMobMovement {
        IMobPath GetCurrentPath();
        /// <summary>
        /// Results come back through the out parameters position and angle, not through a return
        /// value.
        /// </summary>
        void MovePosition(float value, bool next, out Vector3 position, out float angle);
        void Back();
    }

    public interface IMobPath {
        void Initialize(Vector3 grid);
        Vector3 GetPosition();
        float GetAngle(IMobPath p);
        IEnumerable<IMobPath> NearPath();
        IEnumerable<IMobPath> GetAllPath(Vector3 grid);
        void SetOffset(Vector3 offset);
        bool Equals(IMobPath p);
    }
}
