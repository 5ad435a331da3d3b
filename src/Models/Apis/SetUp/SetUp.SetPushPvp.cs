namespace President.Models.Apis.SetUp
{
    /// <summary>
    /// Turns the PvP push notifications on or off.
    /// </summary>
    [Networking.EntryPoint("/user-settings/set-push-pvp")]
    public class SetPushPvp : Networking.Api<Empty>
    {
        [Networking.PostParam("enable")]
        protected bool m_enable;

        public SetPushPvp(bool enable)
        {
            m_enable = enable;
        }
    }
}
