/*
 * New-device side of an account transfer. It shows an input panel for the transfer code. On OK it
 * sends UseToken with the entered code and this device's unique id, and passes a successful login
 * response together with its WWW to manager.SwitchAccount. Close and back return to the transfer
 * menu.
 */
using Message;
using President.Models;
using President.Models.Apis;
using President.ViewModels;
using UnityEngine;

namespace President
{
    namespace App
    {
        namespace MainStates
        {
            namespace SetUpStates
            {
                public class AccountMenuTransferNewDeviceState : Base
                {
                    AccountMenuInputCodeViewModel m_vm = null;

                    public AccountMenuTransferNewDeviceState()
                    {
                    }

                    protected override void EnterImpl()
                    {
                        AccountMenuInputCodeViewModel vm = m_vm = new AccountMenuInputCodeViewModel();
                        BasicPanel p = panels.Show<BasicPanel>("AccountMenuInputCodePanel", vm);
                        vm.OnRequestClose += Back;
                        vm.OnRequestBack += Back;
                        vm.OnOk += () =>
                        {
                            TrySwitch();
                        };
                    }

                    void TrySwitch()
                    {
                        // m_vm.code is read when OK is pressed, so it holds whatever the player
                        // has typed at that moment.
                        ProcessApi(new UseToken(m_vm.code, NetworkNative.getUniqueDeviceId()), (AdvancedLoginResponse a, WWW www) =>
                        {
                            manager.SwitchAccount(a, www);
                        });
                    }

                    void Back()
                    {
                        Enter<AccountMenuTransferState>();
                    }

                    /// <summary>
                    /// Replaces the base error handling. Any UseToken error leaves the transfer
                    /// flow for InGameState instead of keeping the input panel open.
                    /// </summary>
                    protected override void HandleError(Error error)
                    {
                        Enter<InGameState>();
                    }
                }
            }
        }
    }
}
