/*
 * On entry it runs a coroutine. The coroutine builds an alert message that includes the transfer
 * time limit from ConstantsDef, yields on ShowAlert, and then returns to the transfer menu. The
 * show-code state enters it when the transfer code expires.
 */
using Message;
using President.Models;
using President.Models.Defs;
using System.Collections;
using UnityEngine;

namespace President
{
    namespace App
    {
        namespace MainStates
        {
            namespace SetUpStates
            {
                public class AccountMenuTimeoutState : Base
                {
                    public AccountMenuTimeoutState()
                    {
                    }

                    protected override void EnterImpl()
                    {
                        StartCoroutine(Proc());
                    }

                    IEnumerator Proc()
                    {
                        string msg = Msg(Common_msg.AUTH_CONNECT_DEVICE_OTHER_FAILED_DESCRIPTION_2, ConstantsDef.Instance.transferAccountTimeLimit);
                        yield return ShowAlert(msg);
                        Enter<AccountMenuTransferState>();
                    }
                }
            }
        }
    }
}
