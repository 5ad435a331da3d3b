/*
 * Entry point of the account transfer flow. It shows a panel with a new-device and an old-device
 * choice and enters the matching state. Close and back go to AccountMenuState. The transfer
 * sub-states return here on back or timeout.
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
                public class AccountMenuTransferState : Base
                {
                    public AccountMenuTransferState()
                    {
                    }

                    protected override void EnterImpl()
                    {
                        AccountMenuTransferViewModel vm = new AccountMenuTransferViewModel();
                        BasicPanel p = panels.Show<BasicPanel>("AccountMenuTransferPanel", vm);
                        vm.OnRequestClose += () => Enter<AccountMenuState>();
                        vm.OnRequestBack += () => Enter<AccountMenuState>();
                        vm.OnNewDevice += NewDevice;
                        vm.OnOldDevice += OldDevice;
                    }

                    /// <summary>
                    /// Goes to the code-input screen, where this device receives an account.
                    /// </summary>
                    void NewDevice()
                    {
                        Enter<AccountMenuTransferNewDeviceState>();
                    }

                    /// <summary>
                    /// Goes to the device selection, where this device hands its account over.
                    /// </summary>
                    void OldDevice()
                    {
                        Enter<AccountMenuTransferOldDeviceState>();
                    }
                }
            }
        }
    }
}
