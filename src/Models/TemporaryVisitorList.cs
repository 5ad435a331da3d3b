/*
 * Keeps a visitor list current from multiplayer messages until the caller applies it to the
 * session. The constructor subscribes to MultiPlayManager.Instance.OnReceiveMsg and Discard
 * unsubscribes, so Discard must be called to stop the updates.
 */
using President.Networking;
using System.Collections.Generic;

namespace President.Models
{
    /// <summary>
    /// ロビー画面用に仮で作る来花者リスト
    /// </summary>
    public class TemporaryVisitorList
    {
        private List<VisitorModel> m_visitorModels;

        /// <summary>
        /// Messageを待つ
        /// </summary>
        public TemporaryVisitorList(List<VisitorModel> initialVisitors)
        {
            // The caller's list is kept by reference, so RemoveVisitor edits it in place until a
            // room message replaces it.
            m_visitorModels = initialVisitors;
            MultiPlayManager.Instance.OnReceiveMsg += OnReceiveMsg;
        }

        #region Accessors

        public List<VisitorModel> visitorModels { get { return m_visitorModels; } }

        #endregion

        public void ApplyVisitors()
        {
            Session.current.UpdateVisitorStatus(m_visitorModels);
        }

        public void Discard()
        {
            MultiPlayManager.Instance.OnReceiveMsg -= OnReceiveMsg;
        }

        void OnReceiveMsg(Msg _msg)
        {
            _msg.Dispatch<SocialRoomMsg>(delegate(SocialRoomMsg msg)
            {
                UpdateVisitors(msg.visitors);
            });
            _msg.Dispatch<SocialLeaveRoomMsg>(delegate (SocialLeaveRoomMsg msg)
            {
                RemoveVisitor(msg.leftUserId);
            });
        }

        

        private void UpdateVisitors(List<VisitorModel> visitors)
        {
            // Replaces the whole list; a list obtained earlier from visitorModels no longer tracks
            // later changes.
            m_visitorModels = visitors;
        }

        private void RemoveVisitor(int userId)
        {
            m_visitorModels.RemoveAll(x => x.id == userId);
        }
    }
}
