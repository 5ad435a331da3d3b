/*
 * Hub of the account menu. It builds AccountMenuViewModel from the login user, the settings and
 * prefs, shows it, and sends each button either to another state or to an in-place change. Device
 * transfer, platform linking and Facebook linking each check a settings flag first. When platform
 * or Facebook linking is enabled and already connected, the button disconnects and redraws the
 * menu with SetDirty instead of leaving the state. Close and back both go to SetUpState.
 */
using UnityEngine;
using President.Models;
using President.ViewModels;

namespace President
{
    namespace App
    {
        namespace MainStates
        {
            namespace SetUpStates
            {
                public class AccountMenuState : Base
                {
                    PanelAccountMenu m_panel;
                    bool m_requestingFbLogin = false;
                    AccountMenuViewModel m_viewModel;

                    /// <summary>
                    /// Null unless the current login model is a PlayingLoginModel. The register
                    /// handlers below read settings.platform or settings.facebook without a null
                    /// check, so they expect a playing login.
                    /// </summary>
                    public SettingModel settings
                    {
                        get
                        {
                            PlayingLoginModel m = manager.currentLoginModel as PlayingLoginModel;
                            if (m != null)
                            {
                                return m.setting;
                            }
                            return null;
                        }
                    }

                    protected override void EnterImpl()
                    {
                        // Kept in m_viewModel so the platform and Facebook handlers can call
                        // SetDirty on it after a disconnect.
                        AccountMenuViewModel vm = m_viewModel = new AccountMenuViewModel(manager.loginUserModel, settings, prefs);
                        vm.OnRequestClose += OnClose;
                        vm.OnRequestBack += OnClose;
                        vm.OnRegisterDevice += OnRegisterDevice;
                        vm.OnRegisterPlatform += OnRegisterPlatform;
                        vm.OnRegisterFacebook += OnRegisterFacebook;
                        m_panel = panels.Show<PanelAccountMenu>("AccountMenuPanel", vm);
                    }

                    public override void OnBack()
                    {
                        OnClose();
                    }

                    private void OnRegisterDevice()
                    {
                        // With settings.platform false, a failure panel opens on top of this menu
                        // and the state does not change. Its close and back only hide that panel,
                        // and its register button goes to platform account registration.
                        if(!this.settings.platform) {
                            AccountMenuTransferFailedViewModel vm = new AccountMenuTransferFailedViewModel();
                            BasicPanel p = panels.Show<BasicPanel>("AccountMenuTransferFailedPanel", vm);
                            vm.OnRequestClose += () => panels.Hide(p);
                            vm.OnRequestBack += () => panels.Hide(p);
                            vm.OnRegister += () => Enter<RegisterPlatformAccountState>();
                        }
                        else
                        {
                            Enter<AccountMenuTransferState>();
                        }
                        
                    }

                    private void OnRegisterPlatform()
                    {
                        if (this.settings.platform)
                        {
                            // Already connected: the pref is cleared, the account util signs out
                            // and the menu is redrawn, all without leaving this state.
                            if(prefs.isConnectedToGameService)
                            {
                                prefs.isConnectedToGameService = false;
                                manager.accountUtil.SignOut();
                                this.m_viewModel.SetDirty();
                            }
                            else
                            {
                                Enter<RegisterPlatformAccountState>();
                            }

                        }
                        else
                        {
                            // Platform linking is disabled here, so the button goes straight to
                            // registration, the same as the not-connected case above.
                            Enter<RegisterPlatformAccountState>();
                        }
                    }

                    private void OnRegisterFacebook()
                    {
                        if (this.settings.facebook)
                        {
                            // Same shape as the platform case, but the Facebook logout runs before
                            // the pref is cleared.
                            if(prefs.isConnectedToFacebook)
                            {
                                FacebookController.Instance.Logout();
                                prefs.isConnectedToFacebook = false;
                                this.m_viewModel.SetDirty();
                            }
                            else {
                                Enter<RegisterFacebookAccountState>();
                            }
                        }
                        else
                        {
                            Enter<RegisterFacebookAccountState>();
                        }
                    }

                    private void OnClose()
                    {
                        Enter<SetUpState>();
                    }

                }
            }
        }
    }
}
