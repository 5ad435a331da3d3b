/*
 * Tutorial steps that drive building selection through the facade's input.
 * SelectBuildingInstruction selects the first placed building that the matcher accepts.
 * UnselectBuildingInstruction clears the selection. SelectTemporaryBuildingInstruction releases
 * the building currently being moved, as though the player let go of it.
 */
using System;
using UnityEngine;
using System.Linq;
using President.Grid;
using President.Models;
using Object = UnityEngine.Object;

namespace President.Tutorial.Defs
{
    [Describe("建物/選択")]
    [SubClass(TutorialInstructionType.SELECT_BUILDING)]
    public class SelectBuildingInstruction : TutorialInstruction
    {
        [SerializableField("matcher")]
        BuildingMatcher m_matcher;

        public SelectBuildingInstruction()
        {
        }

        public override void Execute(TutorialController controller)
        {
            // Takes the first building in facade order that matches; if none matches, nothing is
            // selected and no error is raised.
            var building = facade.buildings.FirstOrDefault(x => m_matcher.Match(x.buildingModel));
            if (building != null)
            {
                input.SelectBuilding(building, true, true);
            }
        }
    }

    [Describe("建物/非選択")]
    [SubClass(TutorialInstructionType.UNSELECT_BUILDING)]
    public class UnselectBuildingInstruction : TutorialInstruction
    {
        public UnselectBuildingInstruction()
        {
        }

        public override void Execute(TutorialController controller)
        {
            this.input.UnselectBuilding();
        }
    }

    [Describe("建物/移動モード中の建物選択")]
    [SubClass(TutorialInstructionType.SELECT_TEMPORARY_BUILDING)]
    public class SelectTemporaryBuildingInstruction : TutorialInstruction
    {
        public SelectTemporaryBuildingInstruction()
        {
        }

        public override void Execute(TutorialController controller)
        {
            var building = this.input.moveTarget;
            if (building != null)
            {
                // Only runs while a move target exists; the release goes through the
                // BuildingPlotter on the GridFacade object.
                var plotter = SingletonBehaviour<GridFacade>.Instance.GetComponent<BuildingPlotter>();
                plotter.OnRelease();
            }
        }
    }
}
