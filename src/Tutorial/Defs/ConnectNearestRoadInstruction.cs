using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using UnityEngine;

namespace President.Tutorial.Defs
{
    public partial class ConnectNearestRoadInstruction
    {
        static readonly Vector2[] s_directions = { Vector2.right, Vector2.left, Vector2.up, Vector2.down };

        /// <summary>
        /// Lays road pieces of the "to" store building from the first building of the "from"
        /// building to the nearest road, along the shortest path of free cells, one piece a frame.
        /// Nothing is laid when the building already touches a road or no road can be reached.
        /// </summary>
        IEnumerator Process(TutorialController controller)
        {
            var facade = this.facade;
            var user = facade.currentUser;
            var from = facade.buildingModels.FirstOrDefault(x => x.def.id == m_from.id);
            if (from == null)
            {
                logger.Error("no building {0} to connect", m_from.id);
                yield break;
            }

            var road = Def<StoreBuildingDef>.Get(m_to.id);
            var pieces = new List<IBuildingModel> { new TemporaryBuildingModel(road.building.defaultParam) };
            System.Func<Vector2, bool> isFree = cell => facade.IsPlacable(new RectArea(cell, Vector2.one), pieces, false, false, false);

            var path = FindPath(facade, from.GetArea(), isFree);
            if (path == null)
            {
                logger.Error("no road reachable from building {0}", m_from.id);
                yield break;
            }

            foreach (var cell in path)
            {
                UserActionExecutions.Execute(user, new StartBuildingAction(PriceModel.Empty, road, (int)cell.x, (int)cell.y, false, true));
                yield return null;
            }
        }

        // Breadth-first from the cells around the area: the free cells between it and the
        // nearest road cell, nearest to the area first; empty when a road touches it already.
        static List<Vector2> FindPath(Grid.GridFacade facade, RectArea area, System.Func<Vector2, bool> isFree)
        {
            var parents = new Dictionary<Vector2, Vector2?>();
            var queue = new Queue<Vector2>();
            foreach (var cell in area)
            {
                foreach (var direction in s_directions)
                {
                    var next = cell + direction;
                    if (!area.Contains(next) && !parents.ContainsKey(next) && facade.GetGrid((int)next.x, (int)next.y) != null)
                    {
                        parents[next] = null;
                        queue.Enqueue(next);
                    }
                }
            }

            while (queue.Count > 0)
            {
                var cell = queue.Dequeue();
                if (facade.IsRoad((int)cell.x, (int)cell.y))
                {
                    var path = new List<Vector2>();
                    for (var step = parents[cell]; step.HasValue; step = parents[step.Value])
                    {
                        path.Insert(0, step.Value);
                    }
                    return path;
                }
                if (!isFree(cell))
                {
                    continue;
                }
                foreach (var direction in s_directions)
                {
                    var next = cell + direction;
                    if (!area.Contains(next) && !parents.ContainsKey(next) && facade.GetGrid((int)next.x, (int)next.y) != null)
                    {
                        parents[next] = cell;
                        queue.Enqueue(next);
                    }
                }
            }
            return null;
        }
    }
}
