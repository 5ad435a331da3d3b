/*
 * Advanced settings panel bound to manager.prefs, with one handler per setting. The power and
 * memory rates and the area-effect toggle call Apply(false) right away. The visual quality toggle
 * saves the prefs and reboots after an alert. The level-up balloon and continuous-build toggles
 * only flip the flag. LeaveImpl hides the panel and calls Apply(true), so every change made here
 * also passes through Apply(true) when the state is left. Close and back go to OffState.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.ViewModels;
using Message;

namespace President
{
	namespace App
	{
		namespace MainStates
		{
			namespace SetUpStates
			{
				namespace InternalStates
                {
                    public class AdvancedSettingsState : Base
                    {
                        BasicPanel m_panel;

                        protected override void EnterImpl()
                        {
                            var vm = new AdvancedSettingsViewModel(manager.prefs);
                            vm.OnRequestBack += OnClose;
                            vm.OnRequestClose += OnClose;
                            vm.OnChangeSavePower += OnChangeSavePower;
                            vm.OnChangeSaveMemory += OnChangeSaveMemory;
                            vm.OnChangeHideAreaEffect += OnChangeHideAreaEffect;
                            vm.OnChangeHideShareCamera += OnChangeHideShareCamera;
                            vm.OnChangeVisualControl += OnChangeVisualControl;
                            vm.OnChangeShowLevelUpBalloon += OnChangeShowLevelUpBalloon;
                            vm.OnChangeEnableBuildContinuously += OnEnableBuildContinuously;

                            m_panel = this.panels.Show<BasicPanel>("PerformanceSettingsPanel", vm);
                        }

                        protected override void OnBack()
                        {
                            OnClose();
                        }

                        void OnClose()
                        {
                            Enter<OffState>();
                        }

                        void OnChangeSavePower(float rate)
                        {
                            // The rate comes straight from the view model and is not clamped or
                            // checked here.
                            manager.prefs.SavePowerRate = rate;
                            manager.prefs.Apply(false);
                        }

                        void OnChangeSaveMemory(float rate)
                        {
                            manager.prefs.SaveMemoryRate = rate;
                            manager.prefs.Apply(false);
                        }

                        void OnChangeHideAreaEffect()
                        {
                            manager.prefs.HideAreaEffect = !manager.prefs.HideAreaEffect;
                            manager.prefs.Apply(false);
                        }

                        void OnChangeHideShareCamera()
                        {
                            // Unlike the rate handlers, this one also marks gameUI's view model
                            // dirty so the main UI redraws with the new value.
                            manager.prefs.hideShareCamera = !manager.prefs.hideShareCamera;
                            manager.prefs.Apply(false);
                            gameUI.viewModel.SetDirty();
                        }

                        void OnChangeVisualControl()
                        {
                            manager.prefs.isHighVisual = !manager.prefs.isHighVisual;
                            // Save runs before the alert is shown, so the new flag is already
                            // stored when the alert's callback applies the building sprite
                            // settings and reboots.
                            manager.prefs.Save();
                            gameUI.ShowAlertDialog(GameString.GetString(Common_msg.CHANGE_VISUAL_SETTING), () =>
                            {
                                // ビルにシーン適用後、リブート
                                Main.Instance.ApplyBuildingSpriteSettings();
                                Main.Instance.Reboot();
                            });
                        }

                        void OnChangeShowLevelUpBalloon()
                        {
                            manager.prefs.viewLevelUpBalloon = !manager.prefs.viewLevelUpBalloon;
                            // No Apply here. Instead, CHANGE_LEVELUP_SETTING is emitted on the
                            // player's buildings model so its listeners react to the new flag.
                            manager.currentUser.buildings.Emit(President.Models.Buildings.EventType.CHANGE_LEVELUP_SETTING, null, null);
                            gameUI.viewModel.SetDirty();
                        }

                        void OnEnableBuildContinuously()
                        {
                            // Neither Apply nor Save is called. The flag reaches Apply only
                            // through the Apply(true) in LeaveImpl.
                            manager.prefs.enableBuildContinuously = !manager.prefs.enableBuildContinuously;
                            gameUI.viewModel.SetDirty();
                        }

                        protected override void LeaveImpl()
                        {
                            panels.Hide(m_panel);
                            // Runs after the panel is hidden, once per exit, whichever handlers
                            // were used.
                            manager.prefs.Apply(true);
                        }
                    }
                }
			}
		}
	}
}
