/*
 * Drives vehicles along roads. Each road tile has four lane points, and a car moves between them.
 * CharaDrive starts a car at a random lane point on a random road next to the building, then hands
 * control to Chara's hop loop. GridPointDrive gives each lane point exactly one next point. That
 * point is on the adjacent road tile in the lane's direction of travel, or, if that tile is not
 * road, on the next lane point of the same tile, which turns the car around. Because there is only
 * one choice, Chara's random pick and its no-turning-back check have no effect here.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Grid;

public class CharaDrive : Chara {
    public override void Initialize(Building c, bool fade) {
        // With no neighbouring road there is nowhere to drive, so the car removes itself.
        List<BuildingModel> roadGrid = c.buildingModel.neighboringRoads.ToList();
        if(roadGrid.Count == 0) {
            Destroy(gameObject);
            return;
        }

        BuildingModel selectedRoad = roadGrid[Random.Range(0, roadGrid.Count)];

        // Random.Range with ints excludes the upper bound, so this gives one of the four enum
        // values, 0 to 3.
        GridPointDrive.RoadwayPoint s = (GridPointDrive.RoadwayPoint)Random.Range(0, 4);

        CurrentPoint = new GridPointDrive(
            GridFacade.Instance.GetGrid((int)selectedRoad.pos.x, (int)selectedRoad.pos.y), s
        );

        MoveNext();

        if(fade) {
            FadeIn();
        }
    }
}

[System.Serializable]
public class GridPointDrive : GridPoint {

    [System.Serializable]
    public enum RoadwayPoint {
        topleft,
        topright,
        bottomleft,
        bottomright
    }

    public RoadwayPoint p;

    /// <summary>
    /// Per-lane offsets from the tile centre, indexed by the RoadwayPoint value.
    /// </summary>
    Vector3[] RoadwayOffset = new Vector3[] {
        new Vector3(0f, 2f),    // topleft
        new Vector3(10f, -3f),   // topright
        new Vector3(-10f, -3f),   // bottomleft
        new Vector3(0, -8f),  // bottomright
    };

    public GridPointDrive(Grid g, RoadwayPoint p) : base(g) {
        this.p = p;
    }

    /// <summary>
    /// Matches only another GridPointDrive with the same cell object and lane; a plain GridPoint
    /// never matches.
    /// </summary>
    public override bool Equals(GridPoint gp) {
        GridPointDrive gpw = gp as GridPointDrive;
        if(gpw == null) return false;
        return (g == gpw.g && p == gpw.p);
    }

    public override Vector3 GetPoint() {
        // Uses z -50, where the base class uses -20.
        return g.Position + RoadwayOffset[(int)p] +new Vector3(0, 0, -50);
    }

    /// <summary>
    /// Each lane has one exit direction: topleft goes to y-1, topright to x+1, bottomright to y+1
    /// and bottomleft (the last case) to x-1. When that tile is not road, the car moves to the next
    /// lane point on the same tile, going topleft, bottomleft, bottomright, topright and back to
    /// topleft.
    /// </summary>
    public override List<GridPoint> GetNearGridPoint() {
        List<GridPoint> list = new List<GridPoint>();

        if(p == RoadwayPoint.topleft) {
            if(GridFacade.Instance.IsRoad(g.X, g.Y - 1)) { 
                list.Add(new GridPointDrive(GridFacade.Instance.GetGrid(g.X, g.Y-1), RoadwayPoint.topright));
            } else {
                list.Add(new GridPointDrive(g, RoadwayPoint.bottomleft));
            }
            return list;
        }

        if(p == RoadwayPoint.topright) {
            if(GridFacade.Instance.IsRoad(g.X + 1, g.Y)) {
                list.Add(new GridPointDrive(GridFacade.Instance.GetGrid(g.X + 1, g.Y), RoadwayPoint.bottomright));
            } else {
                list.Add(new GridPointDrive(g, RoadwayPoint.topleft));
            }
            return list;
        }

        if(p == RoadwayPoint.bottomright) {
            if(GridFacade.Instance.IsRoad(g.X, g.Y + 1)) {
                list.Add(new GridPointDrive(GridFacade.Instance.GetGrid(g.X, g.Y + 1), RoadwayPoint.bottomleft));
            } else {
                list.Add(new GridPointDrive(g, RoadwayPoint.topright));
            }
            return list;
        }

        if(GridFacade.Instance.IsRoad(g.X - 1, g.Y)) {
            list.Add(new GridPointDrive(GridFacade.Instance.GetGrid(g.X - 1, g.Y), RoadwayPoint.topleft));
        } else {
            list.Add(new GridPointDrive(g, RoadwayPoint.bottomright));
        }

        return list;
    }

    /// <summary>
    /// Moves between tiles use the base grid angle. A turn within one tile returns a fixed angle
    /// based on the lane it starts from.
    /// </summary>
    public override float GetAngle(GridPoint to) {
        if(g != to.g || !(to is GridPointDrive)) {
            return base.GetAngle(to);
        } else {
            if(p == RoadwayPoint.topleft) {
                return 180f;
            }
            if(p == RoadwayPoint.topright) {
                return 270f;
            }
            if(p == RoadwayPoint.bottomright) {
                return 0f;
            }
            return 90f;
        }
    }
}
