/*
 * Tutorial steps that tell the controller to skip the instructions that follow. Each step writes
 * its serialized m_number to TutorialController.skipInstructions when its condition holds. When
 * the condition fails, nothing is written.
 */
using UnityEngine;
using President.App;
using President.Grid;
using President.Models;
using President.Models.Defs;
using System.Linq;
using PlayerPrefs = President.PlayerPrefs;

namespace President.Tutorial.Defs {
    public abstract class SkipInstruction : TutorialInstruction {
        [SerializableField("number")]
        [Optional]
        protected int m_number;
    }

    [SubClass(TutorialInstructionType.SKIP_INSTRUCTION_IF_COMPLETED)]
    [Describe("Buildingが完了の場合、スキップする")]
    public class SkipIfCompletedInstruction : SkipInstruction {
        [SerializableField("matcher")]
        BuildingMatcher m_matcher;

        public SkipIfCompletedInstruction() {
        }

        public override void Execute(TutorialController controller) {
            // The first matching building in the current user's list decides whether to skip.
            var building = m_matcher.First(facade.currentUser.buildings);
            if (building.completed) {
                SingletonBehaviour<TutorialController>.Instance.skipInstructions = m_number;
            }
        }
    }

    [Describe("会社が自動選択でない場合、スキップする")]
    [SubClass(TutorialInstructionType.SKIP_INSTRUCTION_IF_CHOOSED_COMPANY)]
    public class SkipIfChoosedCompanyInstruction : SkipInstruction {
        public SkipIfChoosedCompanyInstruction() {
        }
        public override void Execute(TutorialController controller) {
            // Skips only when both companies have a choose rate of zero.
            var unchooseable = CompanyDef.Bill.Value.chooseRate == 0 && CompanyDef.Zach.Value.chooseRate == 0;
            if (unchooseable) {
                SingletonBehaviour<TutorialController>.Instance.skipInstructions = m_number;
            }
        }
    }
}
