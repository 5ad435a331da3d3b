/*
 * Tutorial steps for the PvP mode. PvpShowBattleMembers opens the member list panel for every user
 * in the facade's session and makes the tutorial wait until the panel with that same name hides.
 * PvpAddStorage appends a reserved storage building to the current user without raising any event.
 * PvpUpdateStorage emits UPDATE_RESERVED_STORAGE so that listeners pick up the change; it is meant
 * to follow one or more additions.
 */
using System.Collections;
using UnityEngine;
using President.Views;
using President.ViewModels;
using President.App;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using System.Linq;

namespace President.Tutorial.Defs
{
    [Describe("PVP/メンバーを表示")]
    [SubClass(TutorialInstructionType.PVP_SHOW_BATTLE_MEMBERS)]
    public class PvpShowBattleMembers : TutorialInstruction
    {
        public PvpShowBattleMembers()
        {
        }

        public override void Execute(TutorialController controller)
        {
            SingletonBehaviour<PanelManager>.Instance.Show<Panel>("PvPMemberListPanel", new MemberListViewModel(this.facade.session));
        }

        public override IEnumerator Wait()
        {
            // Waits on the same panel name that Execute opened, so the tutorial resumes only once
            // this panel is hidden.
            return new WaitForPanelHideInstruction("PvPMemberListPanel").Wait();
        }
    }

    class MemberListViewModel : ViewModel
    {
        public MemberListViewModel(Session session)
        {
            // Names are copied when the view model is built; users joining later are not listed.
            this.members = session.allUsers.Select(x => new MemberViewModel(x)).ToList();
        }

        public List<MemberViewModel> members { get; private set; }
    }

    class MemberViewModel : ViewModel
    {
        public MemberViewModel(UserModel user)
        {
            this.name = user.name;
        }

        public string name { get; private set; }
    }

    [SubClass(TutorialInstructionType.PVP_ADD_STORAGE)]
    [Describe("ストレージ追加")]
    public class PvpAddStorage : TutorialInstruction
    {
        [SerializableField("buildingId", "建物")]
        int buildingId;

        [SerializableField("level", "建物レベル")]
        int level;

        [SerializableField("count", "建物数")]
        int count;

        public PvpAddStorage()
        {
        }

        public override void Execute(TutorialController controller)
        {
            // The reservation list may be null, so it is created on first use.
            if (Session.current.user.reservedBuildings == null)
            {
                Session.current.user.reservedBuildings = new List<ReservedStorageBuildingModel>();
            }
            // Resolves the building definition by id, then its parameters for the given level, and
            // reserves count copies of it.
            Session.current.user.reservedBuildings.Add(new ReservedStorageBuildingModel(BuildingParameterDef.Get(Def<Models.Defs.BuildingDef>.Get(this.buildingId), this.level), this.count));
        }
    }

    [SubClass(TutorialInstructionType.PVP_UPDATE_STORAGE)]
    [Describe("ストレージ更新")]
    public class PvpUpdateStorage : TutorialInstruction
    {
        public PvpUpdateStorage()
        {
        }

        public override void Execute(TutorialController controller)
        {
            Session.current.user.Emit(UserModel.EventType.UPDATE_RESERVED_STORAGE);
        }
    }
}
