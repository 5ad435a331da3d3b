/*
 * On entry shows an alert dialog, then releases the multiplay manager, stops polling and clears
 * the session calculators. Either confirming the dialog or leaving the state reboots the app.
 * m_rebooted keeps RebootImmediate to a single call when both happen.
 */
using UnityEngine;

using President.Models;
using President.Grid;
using President.ViewModels;
using President.Networking;
using President.App;
using President.Common;

namespace President.App.MainStates
{
    public class SoftSleepState : Base
    {
        private bool m_rebooted;

        public SoftSleepState() { }

        protected override void EnterImpl()
        {
            panels.Manage(GameUI.Instance.ShowAlertDialog(GameString.GetString(Message.Common_msg.SOFT_SLEEP_CONFIRM), () => {
               TryReboot();
            }));

            SingletonBehaviour<MultiPlayManager>.Instance.Release();
            SingletonBehaviour<PollingController>.Instance.StopPolling();
            Session.current.ClearCalculators();
        }

        protected override void LeaveImpl()
        {
            TryReboot();
        }

        private void TryReboot()
        {
            // Set before the call, so a second trigger, such as leaving after the dialog was
            // already confirmed, does nothing.
            if (!m_rebooted)
            {
                m_rebooted = true;
                Main.RebootImmediate();
            }
        }
    }
}
