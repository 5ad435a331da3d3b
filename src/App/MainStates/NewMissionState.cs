/*
 * On entry, runs the mission-creation tutorial instruction asset and switches to InGameState once
 * its instructions have completed.
 */
using President.Models;
using President.Tutorial;

namespace President.App.MainStates
{
    public class NewMissionState : PlayingState
    {
        public NewMissionState()
            : base()
        { }

        protected override void EnterImpl()
        {
            Instructions instruction = SerializableAsset<Instructions>.Get("COMMON_MISSION_CREATE_INSTRUCTION");
            TutorialController.Instance.ExecuteInstruction(instruction);
            WaitForInstructionsComplete(() =>
            {
                Enter<InGameState>();
            });
        }
    }
}
