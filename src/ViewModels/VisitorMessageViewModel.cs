/*
 * Holds one visitor message with its sender name and text, plus a detail flag and a panel state
 * for the view. The panel state is 0 at start, 1 after OpenDetail, and 2 after OnClose closes an
 * open detail.
 */
using UnityEngine;

using President.Models;
using President.ViewModels;

namespace President.ViewModels
{
    public class VisitorMessageViewModel : ViewModel
    {
        private FriendMessageModel m_model;
        protected bool m_showDetail = false;
        protected int m_panelState = 0;

        public VisitorMessageViewModel( FriendMessageModel model )
        {
            m_model = model;
        }

        public void SetModel( FriendMessageModel model )
        {
            m_model = model;
        }

        public string name
        {
            get { return m_model.name; }
        }

        public string message
        {
            get { return m_model.massage; }
        }

        public bool showDetail
        {
            get { return m_showDetail; }
        }

        public int panelState
        {
            get { return m_panelState; }
        }

        public void OpenDetail()
        {
            m_showDetail = true;
            m_panelState = 1;
            this.SetDirty();
        }

        public void OnClose()
        {
            // Closing when the detail is not open leaves the state unchanged but still calls
            // SetDirty.
            if( m_showDetail )
            {
                m_showDetail = false;
                m_panelState = 2;
            }
            this.SetDirty();
        }
    }
}
