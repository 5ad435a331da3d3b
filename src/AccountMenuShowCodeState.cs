/*
 * Requests a transfer code from the server when the state is entered, shows the code in a panel,
 * and switches to the timeout state once the code expires. The RequestToken callback builds the
 * view model, stores the expiry time and only then shows the panel. Because m_vm stays null until
 * that response arrives, Update does nothing before the code is on screen. Close and back both
 * return to the transfer menu.
 */
using UnityEngine;
using System;
using President.Models;
using President.Models.Apis;
using President.Networking;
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
                public class AccountMenuShowCodeState : Base
                {
                    AccountMenuShowCodeViewModel m_vm = null;
                    DateTime m_expireAt;

                    public AccountMenuShowCodeState()
                    {
                    }

                    protected override void EnterImpl()
                    {
                        ProcessApi(new RequestToken(), (RequestToken.Response r) =>
                        {
                            m_vm = new AccountMenuShowCodeViewModel(r.code,r.expireAt);
                            m_expireAt = r.expireAt;
                            Show();
                        });
                    }

                    void Show()
                    {
                        BasicPanel p = panels.Show<BasicPanel>("AccountMenuShowCodePanel", m_vm);
                        m_vm.OnRequestClose += Back;
                        m_vm.OnRequestBack += Back;
                    }

					void Update() {
						// Skipped until the token response has set m_vm. After that, once
						// TimeProvider.time passes the stored expiry while this state is still
						// active, the timeout state is entered.
						if (m_vm != null && isActiveState && m_expireAt < TimeProvider.time) {
							Enter<AccountMenuTimeoutState>();
						}
					}

                    void Back()
                    {
                        Enter<AccountMenuTransferState>();
                    }
                }
            }
        }
    }
}
