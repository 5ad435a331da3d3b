/*
 * Change-password form. Setup picks either a Google or a plain AccountChangePasswordInfo, and
 * EnterImpl hands that object to the view model that backs the form. On OK the info validates
 * itself. If it is invalid, its error detail is shown and no request is sent. Otherwise its own
 * request is sent while the panel is locked. A success alert returns to the account menu when
 * dismissed, and a failure alert leaves the form open.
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
                public class ChangePasswordState : Base
                {
                    AccountChangePasswordInfo m_registrationInfo;
                    PanelBase m_panel;

                    public ChangePasswordState ()
                    {
                    }

                    /// <summary>
                    /// Must run before the state is entered, because EnterImpl and OnOk both use
                    /// the info object it creates.
                    /// </summary>
                    public void Setup(bool isGoogle)
                    {
                        if (isGoogle)
                        {
                            this.m_registrationInfo = new GoogleAccountChangePasswordInfo();
                        }
                        else
                        {
                            this.m_registrationInfo = new AccountChangePasswordInfo();
                        }
                    }

                    protected override void EnterImpl()
                    {
                        ChangePasswordViewModel vm = new ChangePasswordViewModel(m_registrationInfo);
                        vm.OnRequestBack += Close;
                        vm.OnRequestClose += Close;
                        vm.OnOk += OnOk;

                        m_panel = panels.Show<BasicPanel>("ChangePasswordPanel", vm);
                    }

                    public override void OnBack()
                    {
                        Close();
                    }

                    private void OnOk()
                    {
                        if(m_registrationInfo.IsValid())
                        {
                            // The request's callback is HandleResponse. WithNetwork wraps the
                            // request, and WithPanelLock wraps that with m_panel.
                            WithPanelLock(m_panel, WithNetwork(m_registrationInfo.CreateRequest().Request(HandleResponse)));
                        }
                        else
                        {
                            gameUI.ShowAlertDialog(m_registrationInfo.GetErrorDetail(), () => { });
                        }
                    }

                    private void HandleResponse(Error error, None none)
                    {
                        if(!error.hasError)
                        {
                            // Close is the dismiss callback, so only a success leads back to the
                            // account menu. The error branch passes an empty callback, and the
                            // player stays on the form.
                            gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.ACCOUNT_CHANGE_PASSWORD_SUCCEEDED), Close);
                        }
                        else
                        {
                            gameUI.ShowAlertDialog(error.message, () => { });
                        }
                    }

                    void Close()
                    {
                        Enter<AccountMenuState>();
                    }
                }
            }
        }
    }
}
