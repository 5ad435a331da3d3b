/*
 * Base for grid-placed view objects: a subclass supplies a grid position, a layer and a depth
 * offset. Reposition combines them into a local position through GridFacade, and calls
 * OnUpdatePosition only when UpdateLocalPosition reports true.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
    public abstract class Element : MonoBehaviour
    {
        protected Vector3 GridToWorld(Vector3 world)
        {
            return GridFacade.GridToLocal(world);
        }

        protected Vector3 WorldToGrid(Vector3 grid)
        {
            return GridFacade.WorldToGrid(grid);
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.DrawSphere(transform.position, 1.5f);
        }

        public abstract GridLayer layer { get; }

        public abstract float zOffset { get; }

        public abstract Vector2 pos { get;  }

        protected void Reposition(Vector2 pos)
        {
            // Local position is the grid conversion plus the layer's vector plus zOffset along z.
            if (transform.UpdateLocalPosition(GridToWorld(pos) + layer.ToVector() + Vector3.forward * zOffset))
            {
                OnUpdatePosition(transform.position);
            }
        }

        /// <summary>
        /// Empty hook that receives the world position, not the local one.
        /// </summary>
        protected virtual void OnUpdatePosition(Vector3 worldPos)
        {   
        }

        protected void Reposition()
        {
            Reposition(pos);
        }
    }
}
