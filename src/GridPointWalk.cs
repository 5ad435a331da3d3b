using UnityEngine;
using System.Collections.Generic;
using President.Grid;

/// <summary>
/// A point where pedestrians walk: the middle of a road cell or one of its four sidewalks.
/// Walkers follow a sidewalk from road cell to road cell, and cross to another side of the
/// cell at corners.
/// </summary>
[System.Serializable]
public class GridPointWalk : GridPoint {
    public enum WalkpathPoint {
        center,
        top,
        bottom,
        left,
        right,
    }

    /// <summary>How far a sidewalk lies from the cell's middle, in cells.</summary>
    const float SideDistance = 0.35f;

    public WalkpathPoint w;

    public GridPointWalk(Grid g, WalkpathPoint w) : base(g) {
        this.w = w;
    }

    /// <summary>The direction of the side on the grid: right is +x, top is +y.</summary>
    static Vector2 SideDirection(WalkpathPoint w) {
        switch(w) {
            case WalkpathPoint.right: return new Vector2(1, 0);
            case WalkpathPoint.left: return new Vector2(-1, 0);
            case WalkpathPoint.top: return new Vector2(0, 1);
            case WalkpathPoint.bottom: return new Vector2(0, -1);
            default: return Vector2.zero;
        }
    }

    public override bool Equals(GridPoint gp) {
        GridPointWalk other = gp as GridPointWalk;
        if(other == null) return false;
        return g == other.g && w == other.w;
    }

    public override Vector3 GetPoint() {
        var side = SideDirection(w) * SideDistance;
        var offset = GridFacade.GridToWorld(side) - GridFacade.GridToWorld(Vector2.zero);
        offset.z = 0;
        return base.GetPoint() + offset;
    }

    /// <summary>
    /// Along the sidewalk into the neighbouring road cells, or round the corner to the sides
    /// across the walking direction. The middle of a cell leads to all four sides.
    /// </summary>
    public override List<GridPoint> GetNearGridPoint() {
        var list = new List<GridPoint>();
        var facade = GridFacade.Instance;

        if(w == WalkpathPoint.center) {
            list.Add(new GridPointWalk(g, WalkpathPoint.top));
            list.Add(new GridPointWalk(g, WalkpathPoint.bottom));
            list.Add(new GridPointWalk(g, WalkpathPoint.left));
            list.Add(new GridPointWalk(g, WalkpathPoint.right));
            return list;
        }

        bool alongY = (w == WalkpathPoint.left || w == WalkpathPoint.right);
        var step = alongY ? new Vector2(0, 1) : new Vector2(1, 0);
        foreach(var d in new[] { step, -step }) {
            int x = g.X + (int)d.x;
            int y = g.Y + (int)d.y;
            if(facade.IsRoad(x, y)) {
                var next = facade.GetGrid(x, y);
                if(next != null) list.Add(new GridPointWalk(next, w));
            }
        }

        if(alongY) {
            list.Add(new GridPointWalk(g, WalkpathPoint.top));
            list.Add(new GridPointWalk(g, WalkpathPoint.bottom));
        } else {
            list.Add(new GridPointWalk(g, WalkpathPoint.left));
            list.Add(new GridPointWalk(g, WalkpathPoint.right));
        }
        return list;
    }

    public override float GetAngle(GridPoint to) {
        GridPointWalk other = to as GridPointWalk;
        if(other == null || other.g != g) {
            return base.GetAngle(to);
        }
        // Within one cell the heading goes from this side to the other.
        var d = SideDirection(other.w) - SideDirection(w);
        return Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
    }
}
