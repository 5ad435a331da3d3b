/*
 * Places tutorial spotlights. SpotlightInstruction resolves shape, size and offset from serialized
 * values, falling back to overridable defaults when the values are left at zero or DEFAULT. It
 * then asks the controller's spotlight to plot it into a slot. Subclasses supply GetPosition.
 * SpotlightOnGridPositionInstruction maps a grid cell through the grid camera to screen space and
 * then into UI world space.
 */
using UnityEngine;
using System.Diagnostics.Contracts;
using President.Grid;
using President.Views;
using President.Models;
using Object = UnityEngine.Object;
using Rand = UnityEngine.Random;

namespace President.Tutorial.Defs
{
    public abstract class SpotlightInstruction : TutorialInstruction
    {
        [SerializableField("slot")]
        [Optional]
        protected int m_slot;

        [Optional]
        [SerializableField("shape")]
        protected SpotlightShapeType m_shape;

        [SerializableField("size")]
        [Optional]
        protected float[] m_size = new float[2];

        [Optional]
        [SerializableField("offset")]
        protected float[] m_offset = new float[2];

        public SpotlightInstruction()
        {
        }

        public SpotlightInstruction(int slot, Vector2 size, Vector2 offset)
        {
            this.m_slot = slot;
            this.m_size = new float[] { size.x, size.y };
            this.m_offset = new float[] { offset.x, offset.y };
        }
        protected Vector2 invalidPosition
        {
            get {
                // 10000 on each axis; only the x and y parts survive conversion to Vector2.
                return Vector3.one * 1E+4f;
            }
        }

        public int slot
        {
            get {
                return m_slot;
            }
        }

        public virtual SpotlightShapeType shape
        {
            get {
                if (m_shape == SpotlightShapeType.DEFAULT)
                    return GetDefaultShape();
                return m_shape;
            }
        }

        public virtual Vector2 size
        {
            get {
                // Falls back only when both parts are zero: (0,0) becomes (100,100), but (0,50) is
                // kept as is.
                if (m_size[0] == 0 && m_size[1] == 0)
                    return GetDefaultSize();
                return new Vector2(m_size[0], m_size[1]);
            }
        }

        protected virtual Vector2 offset
        {
            get {
                if (m_offset[0] == 0 && m_offset[1] == 0)
                    return GetDefaultOffset();
                return new Vector2(m_offset[0], m_offset[1]);
            }
        }

        public virtual Vector3 position
        {
            get {
                // The 2D position plus offset gains z = spotlight.zOffset - 1; for example, a
                // zOffset of 5 gives z 4.
                return (Vector3)(GetPosition() + offset) + (SingletonBehaviour<TutorialController>.Instance.spotlight.zOffset - 1) * Vector3.forward;
            }
        }

        public virtual Vector2 GetDefaultOffset()
        {
            return new Vector2(0, 0);
        }

        public virtual Vector2 GetDefaultSize()
        {
            return new Vector2(100, 100);
        }

        public virtual Vector2 GetPosition()
        {
            return Vector3.zero;
        }

        public virtual SpotlightShapeType GetDefaultShape()
        {
            return SpotlightShapeType.CIRCLE;
        }

        public override void Execute(TutorialController controller)
        {
            // Plotting into a slot lets several spotlights coexist, one per slot.
            controller.spotlight.Plot(this, slot);
        }
    }

    public class SpotlightOnGridPositionInstruction : SpotlightInstruction
    {
        Vector2 m_pos;

        public SpotlightOnGridPositionInstruction()
        {
        }

        public SpotlightOnGridPositionInstruction(Vector2 pos, Vector2 size) :
            base(0, size, Vector3.zero)
        {
            this.m_pos = pos;
        }

        public override Vector2 GetPosition()
        {
            // Grid to world to screen through the grid camera, then screen to world through the UI
            // camera, so the spotlight lines up with the grid cell in UI space.
            var screenPos = SingletonBehaviour<GridCamera>.Instance.WorldToScreen(GridFacade.GridToWorld(m_pos));
            var world = SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(screenPos);
            return world;
        }
    }
}
