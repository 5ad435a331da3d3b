/*
 * Request for /user-settings/set-push that sends one enable flag, with Empty as its reply type.
 */
namespace President.Models.Apis.SetUp
{
    [Networking.EntryPoint("/user-settings/set-push")]
    public class SetPush : Networking.Api<Empty>
    {
        [Networking.PostParam("enable")]
        protected bool m_enable;

        public SetPush(bool enable)
        {
            m_enable = enable;
        }
    }
}
