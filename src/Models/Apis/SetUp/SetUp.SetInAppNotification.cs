namespace President.Models.Apis.SetUp
{
    /// <summary>
    /// Turns the notifications shown inside the game on or off.
    /// </summary>
    [Networking.EntryPoint("/user-settings/set-in-app-notification")]
    public class SetInAppNotification : Networking.Api<Empty>
    {
        [Networking.PostParam("enable")]
        protected bool m_enable;

        public SetInAppNotification(bool enable)
        {
            m_enable = enable;
        }
    }
}
