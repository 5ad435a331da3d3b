/*
 * Tutorial steps that mark grid areas and building resource lines. SetFieldRangeInstruction
 * creates a red highlight at a grid cell with a given shape, which can blink.
 * ClearFieldRangeInstruction destroys the highlight found at the given cell.
 * SetResourceLineInstruction sets the four corner flags for electricity and water on the building
 * at a cell. ClearAllResourceLinesInstruction turns every flag off on every building.
 */
using UnityEngine;
using System.Diagnostics.Contracts;
using President.Grid;
using President.Models;
using Rand = UnityEngine.Random;

namespace President.Tutorial.Defs
{
    [Describe("建物/フィールドをハイライト")]
    [SubClass(TutorialInstructionType.SET_FIELD_RANGE)]
    public class SetFieldRangeInstruction : TutorialInstruction
    {
        [SerializableField("x")]
        int m_x;
        [SerializableField("y")]
        int m_y;
        [SerializableField("shapeX")]
        int m_shapeX;
        [SerializableField("shapeY")]
        int m_shapeY;
        [SerializableField("isBlink")]
        bool m_isBlink;
        [SerializableField("blinkTime")]
        float m_blinkTime;

        public SetFieldRangeInstruction()
        {
        }

        public override void Execute(TutorialController controller)
        {
            var fieldRange = facade.CreateFieldRange(new Vector2(m_x, m_y), new Vector2(m_shapeX, m_shapeY));
            // Fixed dark red; the colour is not serialized.
            fieldRange.color = new Color(0.8f, 0f, 0f);
            if (m_isBlink)
            {
                // Blinks only when isBlink is set; blinkTime is ignored otherwise.
                fieldRange.Blink(m_blinkTime);
            }
        }
    }

    [SubClass(TutorialInstructionType.CLEAR_FIELD_RANGE)]
    [Describe("建物/フィールドのハイライトをクリア")]
    public class ClearFieldRangeInstruction : TutorialInstruction
    {
        [SerializableField("x")]
        int m_x;
        [SerializableField("y")]
        int m_y;

        public ClearFieldRangeInstruction()
        {
        }

        public override void Execute(TutorialController controller)
        {
            // Searches every FieldRange under the facade, whichever instruction created it.
            var fieldRanges = facade.GetComponentsInChildren<FieldRange>();
            foreach (var item in fieldRanges)
            {
                // Positions are truncated to ints before comparing: pos (3.7, 2.0) matches x 3, y
                // 2.
                if ((int)item.pos.x == m_x)
                {
                    if ((int)item.pos.y == m_y)
                    {
                        Object.Destroy(item.gameObject);
                        // Stops after the first match, so when highlights overlap at one cell only
                        // one is removed.
                        break;
                    }
                }
            }
        }
    }

    [Describe("建物/リソースラインを表示")]
    [SubClass(TutorialInstructionType.SET_RESOURCE_LINE)]
    public class SetResourceLineInstruction : TutorialInstruction
    {
        [SerializableField("x")]
        private int m_x;

        [SerializableField("y")]
        private int m_y;

        [SerializableField("electricity_ul")]
        private bool m_electricityUl;

        [SerializableField("electricity_ur")]
        private bool m_electricityUr;

        [SerializableField("electricity_bl")]
        private bool m_electricityBl;

        [SerializableField("electricity_br")]
        private bool m_electricityBr;

        [SerializableField("water_ul")]
        private bool m_waterUl;

        [SerializableField("water_ur")]
        private bool m_waterUr;

        [SerializableField("water_bl")]
        private bool m_waterBl;

        [SerializableField("water_br")]
        private bool m_waterBr;

        public SetResourceLineInstruction()
        {
        }

        public override void Execute(TutorialController controller)
        {
            var userModel = this.facade.currentUser;
            // Looks up the building model at the cell, then its scene object; a missing object or
            // controller ends the step silently.
            var model = userModel.buildings.GetAt(this.m_x, this.m_y);
            var building = this.facade.Retrieve(model);
            if (building == null)
            {
                return;
            }
            var resourceLineController = building.GetComponent<TutorialResourceLineController>();
            if (resourceLineController == null)
            {
                return;
            }
            // Flag order is upper-left, upper-right, bottom-left, bottom-right, matching the
            // serialized fields.
            resourceLineController.SetElectricity(this.m_electricityUl, this.m_electricityUr, this.m_electricityBl, this.m_electricityBr);
            resourceLineController.SetWater(this.m_waterUl, this.m_waterUr, this.m_waterBl, this.m_waterBr);
        }
    }

    [Describe("建物/リソースラインをクリア")]
    [SubClass(TutorialInstructionType.CLEAR_ALL_RESOURCE_LINES)]
    public class ClearAllResourceLinesInstruction : TutorialInstruction
    {
        public ClearAllResourceLinesInstruction()
        {
        }

        public override void Execute(TutorialController controller)
        {
            foreach (var building in this.facade.buildings)
            {
                var resourceLineController = building.GetComponent<TutorialResourceLineController>();
                // Buildings without the tutorial controller are skipped.
                if (resourceLineController)
                {
                    resourceLineController.SetElectricity(false, false, false, false);
                    resourceLineController.SetWater(false, false, false, false);
                }
            }
        }
    }
}
