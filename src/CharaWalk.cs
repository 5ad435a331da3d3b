/*
 * Starts a walking character on a road next to a building, then lets the Chara hop loop carry it
 * on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Grid;

public class CharaWalk : Chara {

    /// <summary>
    /// With fade, it starts at the centre of the building, walks out to a side point on the chosen
    /// road and fades in. The finished tween then calls MoveNext. Without fade, it appears directly
    /// on a road side point and starts walking at once.
    /// </summary>
    public override void Initialize(Building c, bool fade) {
        if(fade) {
            List<BuildingModel> roadGrid = c.buildingModel.neighboringRoads.ToList();
            if(roadGrid.Count == 0) {
                Destroy(gameObject);
                return;
            }

            BuildingModel selectedRoad = roadGrid[Random.Range(0, roadGrid.Count-1)];

            CurrentPoint = new GridPointWalk(
                GridFacade.Instance.GetGrid(selectedRoad.x, selectedRoad.y),
                selectedRoad.x != c.X ? GridPointWalk.WalkpathPoint.right : GridPointWalk.WalkpathPoint.left
            );


            GridPoint start = new GridPointWalk(
                GridFacade.Instance.GetGrid((int)c.buildingModel.pos.x, (int)c.buildingModel.pos.y),
                GridPointWalk.WalkpathPoint.center
            );

            Move(start, CurrentPoint);
            FadeIn();
        } else {
            List<BuildingModel> roadGrid = c.buildingModel.neighboringRoads.ToList();
            if(roadGrid.Count == 0) {
                Destroy(gameObject);
                return;
            }

            BuildingModel selectedRoad = roadGrid[Random.Range(0, roadGrid.Count)];

            GridPointWalk.WalkpathPoint w = GridPointWalk.WalkpathPoint.top;
            // Chooses the side from the building's position relative to the road: bottom when the
            // road has the larger X; otherwise right or left by the sign of the Y difference; top
            // when the two positions are the same.
            if(c.X - selectedRoad.X < 0) {
                w = GridPointWalk.WalkpathPoint.bottom;
            } else if(c.Y - selectedRoad.Y > 0) {
                w = GridPointWalk.WalkpathPoint.right;
            } else if(c.Y - selectedRoad.Y < 0) {
                w = GridPointWalk.WalkpathPoint.left;
            }

            CurrentPoint = new GridPointWalk(
                GridFacade.Instance.GetGrid(selectedRoad.X, selectedRoad.Y),
                w
            );

            MoveNext();
        }
    }
}
