/*
 * Presents one visitor's profile for a thank-you and follow screen: name, comment, rating, level
 * and follow state. Every profile property reads through the current visitor model, so after
 * UpdateModel swaps in another visitor, the same instance reports the new visitor's data. The
 * three events start with empty handlers, so raising them never meets a null delegate, even before
 * anyone subscribes.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President.ViewModels
{
    public class ThankYouViewModel : ViewModel
    {

        public bool sendThankYou = false;

		public event Command OnThankYou = () => { };
		public event Command OnFollow = () => { };
		public event Command OnUnFollow = () => { };

        private VisitorModel m_touchedUser;

        private Visitor m_visitor;


        public ThankYouViewModel(Visitor touchedUser)
        {
            m_touchedUser = touchedUser.model;
            m_visitor = touchedUser;
            this.enableUI = true;
        }

        /// <summary>
        /// Replaces the model and the visitor together and re-enables the UI, as the constructor
        /// does.
        /// </summary>
        public void UpdateModel(Visitor updateModel)
        {
            m_touchedUser = updateModel.model;
            m_visitor = updateModel;
            this.enableUI = true;
        }


        public string touchedUser
        {
            get
            {
                return m_touchedUser.name;
            }
        }

        public string  selfIntroduction
        {
            get
            {
                return m_touchedUser.comment;
            }
        }


        /// <summary>
        /// True only in the player's own city, and only while the visitor's model has not yet
        /// recorded a sent thank-you.
        /// </summary>
        public bool enableThankYou
        {
            get
            {
                return (Session.current.isMyCity) && !m_touchedUser.sendThankYou;
            }
        }

        public bool enableUI
        {
            get;
            set;
        }


        public SpriteRepresentation rankIcon
        {
            get
            {
                return SpriteRepresentation.Rate((string)m_touchedUser.rating.def.fileName);
            }
        }

        public string rankName
        {
            get
            {
                return (string)m_touchedUser.rating.def.name;
            }
        }

        public int rank
        {
            get
            {
                return m_touchedUser.level.id;
            }
        }


        public bool isMale
        {
            get
            {
                // Only a passportId of exactly 1 counts as male; any other value gives false.
                return (m_touchedUser.passportId == 1);
            }
        }

        public bool isFollow
        {
            get
            {
                return m_touchedUser.isFollow;
            }
        }
        public bool isFollowExchange
        {
            get
            {
                return m_touchedUser.isFollowExchange;
            }
        }

        public Visitor visitor
        {
            get{
                return m_visitor;
            }
        }


        public bool isFollowCheck
        {
            get{
                return m_touchedUser.isFollowCheck;
            }
        }
    }
}
