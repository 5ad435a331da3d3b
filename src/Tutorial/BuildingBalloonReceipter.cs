/*
 * Lets a building accept balloon arrow instructions. Match is true only for an
 * ArrowOnBuildingBalloonInstruction whose matcher accepts the model of the Building component on
 * the same object, and ShouldShow always allows display.
 */
using President.Grid;
using President.Tutorial.Defs;
using UnityEngine;

namespace President.Tutorial {
    public class BuildingBalloonReceipter : TutorialArrowReceipter {
        public override bool Match(ArrowInstruction inst) {
            var instruction = inst as ArrowOnBuildingBalloonInstruction;
            if (instruction == null) {
                return false;
            }

            return instruction.matcher.Match(GetComponent<Building>().buildingModel);
        }

        public override bool ShouldShow() {
            return true;
        }
    }
}
