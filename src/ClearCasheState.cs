/*
 * Asks the player to confirm clearing the cache. Confirming deletes the cache and reboots
 * immediately. Cancelling, like the back button, goes to OffState, and leaving the state hides the
 * confirm panel.
 */
using UnityEngine;
using Message;
using President.Models;
using President.Models.Apis;
using President.Networking;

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
					public class ClearCasheState : Base
					{
						Panel m_panel;

                        protected override void EnterImpl()
                        {
                            // The panel is kept so LeaveImpl can hide it when cancel or back moves
                            // to OffState.
                            m_panel = gameUI.ShowConfirmPanel(GameString.GetString(Common_msg.OPTION_CLEAR_CACHE_CONFIRM),
                                                        () =>
                                                        {
                                                            CacheUtil.DeleteCache();
                                                            Main.RebootImmediate();
                                                        },
                                                        () => Enter<OffState>());
                        }

                        protected override void LeaveImpl()
                        {
                            // m_panel is set in EnterImpl, so this assumes the state was entered
                            // before it is left.
                            m_panel.Hide();
                        }

                        protected override void OnBack()
                        {
                            Enter<OffState>();
                        }
					}
				}
			}
		}
	}
}
