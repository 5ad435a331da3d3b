/*
 * Tutorial instructions that wait on or drive UI panels and app states. The two wait instructions
 * subscribe to PanelManager's show or hide event and also poll HasPanel each step, ending on
 * whichever happens first for the target. SwitchPanelActiveInstruction hides a panel's direct
 * children and records them in the controller's activePanelObjects, so a later run with active
 * true restores exactly those. The others show or hide panels through the controller, or enter the
 * mission or shop state on Main.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using President.App;
using President.Models;
using President.Models.Defs;
using President.Views;

#pragma warning disable 219
#pragma warning disable 165

namespace President.Tutorial.Defs
{
    public abstract class PanelInstruction : TutorialInstruction
    {
        [SerializableField("target")]
        protected string m_target;

        /// <summary>
        /// The parameterless constructor leaves the target null.
        /// </summary>
        public PanelInstruction() : this(null)
        {
        }

        public PanelInstruction(string target)
        {
            m_target = target;
        }

        public override void Execute(TutorialController controller){}
    }

    [SubClass(TutorialInstructionType.WAIT_FOR_PANEL_SHOW)]
    [Describe("待機/パネルが表示されるのを待つ")]
    public class WaitForPanelShowInstruction : PanelInstruction
    {
        public WaitForPanelShowInstruction() {}
        public WaitForPanelShowInstruction(string name) : base(name){}

        public override IEnumerator Wait(){
            bool finished = false;

            Action <Panel>handler = (Panel p) => {
                // Matching is by name prefix, so a target of Shop would also match a panel named
                // ShopList.
                if(p.name.StartsWith(m_target)) {
                    finished = true;
                }
            };

            var panels = President.Views.PanelManager.Instance;
            panels.OnPanelShow += handler;

            // HasPanel covers a panel that was already shown before the handler was attached.
            while (!finished && !panels.HasPanel(m_target)){
                yield return 0;
            }

            panels.OnPanelShow -= handler;
        }
    }

    [SubClass(TutorialInstructionType.WAIT_FOR_PANEL_HIDE)]
    [Describe("待機/パネルが閉じられるのを待つ")]
    public class WaitForPanelHideInstruction : PanelInstruction
    {

        public WaitForPanelHideInstruction() {}
        public WaitForPanelHideInstruction(string name) : base(name){}

        public override IEnumerator Wait(){
            bool finished = false;

            Action <Panel> handler = (Panel p) => {
                if(p.name.StartsWith(m_target)) {
                    finished = true;
                }
            };

            var panels = President.Views.PanelManager.Instance;
            panels.OnPanelHide += handler;

            // Ends when the hide event fires or HasPanel reports the panel gone. If the panel is
            // absent at the start, the wait ends immediately.
            while (!finished && panels.HasPanel(m_target)){
                yield return 0;
            }

            panels.OnPanelHide -= handler;
        }
    }

    [SubClass(TutorialInstructionType.SWITCH_PANEL_ACTIVE)]
    [Describe("UI/パネルのアクティブ・非アクティブを切り替え")]
    public class SwitchPanelActiveInstruction : TutorialInstruction
    {
        [SerializableField("panelName")]
        private string panelName;

        [SerializableField("active")]
        private bool active;

        public override void Execute(TutorialController controller)
        {

            var panel = PanelManager.Instance.GetPanel(panelName);
            if (panel != null)
            {
                // パネルの中のオブジェクトを切り替え
                foreach (Transform child in panel.transform)
                {
                    var obj = child.gameObject;
                    if (active)
                    {
                        // アクティブにする時

                        // 持っていたら削除
                        if (controller.activePanelObjects.Any(x => x == obj))
                        {
                            controller.activePanelObjects.Remove(obj);
                            obj.SetActive(true);
                        }
                    }
                    else
                    {
                        // 非アクティブにする

                        if (obj.activeSelf)
                        {
                            // アクティブのものはリストに保持しておく（もとからアクティブでなかったものは保持しない）
                            controller.activePanelObjects.Add(obj);
                            // A child that is already inactive is not added again, because the
                            // activeSelf check above skips it.
                            obj.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    [SubClass(TutorialInstructionType.PANEL_SHOW)]
    [Describe("UI/パネルを表示")]
    public class ShowPanelInstruction : TutorialInstruction
    {
        [SerializableField("panelName")]
        private string panelName;

        public override void Execute(TutorialController controller)
        {
            controller.ShowPanel(panelName);
        }
    }

    [SubClass(TutorialInstructionType.MISSION_PANEL_SHOW)]
    [Describe("UI/ミッションパネルを表示")]
    public class ShowMissionPanelInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            Main.Instance.State().Enter<President.App.MainStates.MissionState>();
        }
    }

    [SubClass(TutorialInstructionType.BUILD_PANEL_SHOW)]
    [Describe("UI/Shopを開く")]
    public class ShowBuildPanelInstruction : TutorialInstruction
    {
        [Optional]
        [SerializableField("category")]
        private Def<StoreCategoryGroupDef>.Ref m_category;

        public override void Execute(TutorialController controller)
        {
            // With a category, ShopState is entered with a callback that calls Setup with it.
            // Without one, the plain state is entered.
            if (m_category != null) {
                Action<President.App.MainStates.ShopState> setup = (x) => {
                    x.Setup(m_category.Value);
                };
                Main.Instance.State().Enter<President.App.MainStates.ShopState>(setup);
            } else {
                Main.Instance.State().Enter<President.App.MainStates.ShopState>();
            }
        }
    }

    [SubClass(TutorialInstructionType.PANEL_HIDE)]
    [Describe("UI/パネルを閉じる")]
    public class HidePanelInstruction : TutorialInstruction
    {
        [SerializableField("panelName")]
        private string panelName;

        public override void Execute(TutorialController controller)
        {
            controller.HidePanel(panelName);
        }
    }


}
