/*
 * Shows the session owner's mini missions in a panel and holds the tutorial until that panel
 * hides. The view models copy each mission's name and wrap each reward in a MissionRewardViewModel
 * when they are constructed. Later changes to the missions are therefore not reflected.
 */
using UnityEngine;
using System.Collections;
using President.Models.Defs;
using President.App;
using President.Models;
using President.Models.Apis.MultiPlay;
using System.Collections.Generic;
using System.Linq;
using President.Views;
using President.ViewModels;
using Rand = UnityEngine.Random;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.PVP_SHOW_MINI_MISSIONS)]
    [Describe("PVP/ミニミッションを表示")]
    public class PvpShowMiniMissions : TutorialInstruction
    {

        public PvpShowMiniMissions()
        {
        }

        public override void Execute(TutorialController controller)
        {
            // Only the session's own user is shown, not other players.
            SingletonBehaviour<PanelManager>.Instance.Show<Panel>("PvPMiniMissionPanel", new MiniMissionListViewModel(this.facade.session.self));

        }

        public override IEnumerator Wait()
        {
            return new WaitForPanelHideInstruction("PvPMiniMissionPanel").Wait();
        }
    }

    class MiniMissionListViewModel : ViewModel
    {
        public MiniMissionListViewModel(UserModel user)
        {
            this.missions = user.miniMissions.Select(x => new MiniMissionViewModel(x)).ToList();
        }

        public List<MiniMissionViewModel> missions { get; private set; }
    }

    class MiniMissionViewModel : ViewModel
    {
        public MiniMissionViewModel(MiniMissionModel model)
        {
            this.name = model.name;
            // Each reward is wrapped in order, so the panel lists rewards in the model's order.
            this.rewards = model.rewards.Select(x => new MissionRewardViewModel(x)).ToList();
        }

        public List<MissionRewardViewModel> rewards { get; private set; }

        public string name { get; private set; }
    }
}
