/*
 * Joins a multiplayer room. Setup stores the room number. EnterImpl discards queued actions and
 * starts a coroutine that waits for the loading image, plays a sound, fades out with the
 * transportation image, and then asks HttpManager to join the room with the login user model, with
 * OnLogin as the callback. An error reboots the app at once, and success forwards to StartingState
 * in Multi mode.
 */
using System.Collections;
using Message;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.Networking;

namespace President.App.MainStates
{
    public class MultiLoginState : LoginState
    {
        private int m_room;


        public MultiLoginState() : base()
        { }

        public void Setup(int room, Panel panel)
        {
            m_room = room;
        }

        protected override void EnterImpl()
        {
            SingletonBehaviour<ActionSender>.Instance.DiscardAll();
            StartCoroutine(Process());
        }

        protected override void SetTimeAdjustMask()
        {
            // Only these two request types are marked for time adjustment while logging into the
            // multiplayer area.
            SingletonBehaviour<ApiRequester>.Instance.SetTimeAdjustMask(typeof(ExecuteMultiAction), typeof(President.Models.Apis.MultiPlay.Start));
        }

        private IEnumerator Process()
        {
            yield return WaitLoadingImage();

            Singleton<SoundManager>.Instance.PlaySE("121_e_move_airplain");

            yield return SingletonBehaviour<Fade>.Instance.OutOnPlane(true, GenerateLoadingContext(), transportationImage);

            Singleton<HttpManager>.I.JoinMultiArea(OnLogin, m_room, manager.loginUserModel);
        }

        protected override void OnCompleteError(bool flag, Error error)
        {
            Main.RebootImmediate();
        }

        protected override void Forward()
        {
            manager.State<Main>().Enter<StartingState>(s =>
            {
                s.Setup(StartingState.LoginType.Multi, false, true);
            });
        }
    }
}
