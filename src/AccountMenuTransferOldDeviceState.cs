/*
 * Old-device side of an account transfer. A panel asks whether the new device is the platform
 * device or another one. The platform choice shows a notice. Dismissing the notice hides it and
 * re-enters this same state, so the selection panel is built again. Choosing another device goes
 * to the state that requests and shows a transfer code.
 */
using President.Models;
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
                public class AccountMenuTransferOldDeviceState : Base
                {
                    public AccountMenuTransferOldDeviceState()
                    {
                    }

                    protected override void EnterImpl()
                    {
                        AccountMenuSelectDeviceViewModel vm = new AccountMenuSelectDeviceViewModel();
                        BasicPanel p = panels.Show<BasicPanel>("AccountMenuSelectDevicePanel", vm);
                        vm.OnRequestClose += () => Enter<AccountMenuTransferState>();
                        vm.OnRequestBack += () => Enter<AccountMenuTransferState>();
                        vm.OnPlatformDevice += OnPlatformDevice;
                        vm.OnOtherDevice += OnOtherDevice;
                    }

                    void OnPlatformDevice()
                    {
                        // The no-argument Hide runs before the notice opens and again in Reload
                        // before re-entering, so the re-entered state starts with a freshly shown
                        // selection panel.
                        panels.Hide();

                        AccountMenuNoticeSameDeviceViewModel vm = new AccountMenuNoticeSameDeviceViewModel();
                        BasicPanel p = panels.Show<BasicPanel>("AccountMenuNoticeSameDevicePanel", vm);
                        vm.OnRequestClose += Reload;
                        vm.OnRequestBack += Reload;
                    }

                    void Reload()
                    {
                        panels.Hide();
                        Enter<AccountMenuTransferOldDeviceState>();
                    }

                    void OnOtherDevice()
                    {
                        Enter<AccountMenuShowCodeState>();
                    }
                }
            }
        }
    }
}
