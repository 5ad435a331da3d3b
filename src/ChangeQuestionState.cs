/*
 * Change-security-question form, built the same way as the password form. A new
 * AccountChangeQuestionInfo is created on every entry, so no setup call is needed. OK validates
 * the info locally. A valid request is sent while the panel is locked. The response shows either a
 * success alert that returns to the account menu or the server error.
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
                public class ChangeQuestionState : Base
                {
                    AccountChangeQuestionInfo m_registrationInfo;
                    PanelBase m_panel;

                    public ChangeQuestionState()
                    {
                    }

                    protected override void EnterImpl()
                    {
                        m_registrationInfo = new AccountChangeQuestionInfo();

                        ChangeQuestionViewModel vm = new ChangeQuestionViewModel(m_registrationInfo);
                        vm.OnRequestBack += Close;
                        vm.OnRequestClose += Close;
                        vm.OnOk += OnOk;

                        m_panel = panels.Show<BasicPanel>("ChangeQuestionPanel", vm);
                    }

                    public override void OnBack()
                    {
                        Close();
                    }

                    private void OnOk()
                    {
                        if (m_registrationInfo.IsValid())
                        {
                            // The request calls back into HandleResponse. WithNetwork wraps it,
                            // and WithPanelLock on m_panel wraps that.
                            WithPanelLock(m_panel, WithNetwork(m_registrationInfo.CreateRequest().Request(HandleResponse)));
                        }
                        else
                        {
                            gameUI.ShowAlertDialog(m_registrationInfo.GetErrorDetail(), () => { });
                        }
                    }

                    private void HandleResponse(Error error, None none)
                    {
                        if (!error.hasError)
                        {
                            // Dismissing the success alert runs Close. Dismissing an error alert
                            // does nothing, so the form stays open for another try.
                            gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.ACCOUNT_CHANGE_QUESTION_SUCCEEDED), Close);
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
