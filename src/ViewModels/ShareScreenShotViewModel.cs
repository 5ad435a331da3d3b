/*
 * Supplies a share-screenshot dialog with up to two rewards to display, the share text, and
 * whether Facebook and Twitter sharing are available. The constructor takes the first one or two
 * rewards from a list. The properties read names, icons and amounts from those rewards on demand
 * and fall back to empty values when a reward is absent. The level-up and already-claimed flags
 * are fixed at construction and decide which message shareText picks.
 */
using System.Collections.Generic;
using President.Models;
using Message;

namespace President.ViewModels
{
    public class ShareScreenShotViewModel : BasicViewModel
    {
        /// <summary>
        /// Plain delegate fields rather than events, initialised to no-ops so the view can invoke
        /// them without subscribers and the owner can replace them by assignment.
        /// </summary>
        public Command OnTwitter = () => { };
        public Command OnFacebook = () => { };

        private Reward m_reward;
        private Reward m_reward2;
        private bool m_isLevelUp;
        private bool m_isAlready;

        /// <summary>
        /// The list must hold at least one entry, since the first is read unconditionally. A second
        /// entry fills the optional reward slot, and any further entries are ignored.
        /// </summary>
        public ShareScreenShotViewModel(List<Reward> reward, bool levelUp, bool already)
        {
            m_reward = reward[0];

            if (reward.Count > 1)
            {
                m_reward2 = reward[1];
            }

            m_isAlready = already;
            m_isLevelUp = levelUp;
        }

        /// <summary>
        /// もらえる報酬の名前.
        /// </summary>
        public string presentName
        {
            get
            {
                return m_reward == null ? string.Empty : m_reward.GetRewardName();
            }
        }

        /// <summary>
        /// もらえる報酬のアイコン.
        /// </summary>
        public SpriteRepresentation presentIcon
        {
            get
            {
                return m_reward == null ? null : m_reward.GetIcon();
            }
        }

        /// <summary>
        /// もらえる報酬の個数.
        /// </summary>
        public int presentCount
        {
            get
            {
                // The amount is computed for the current session's user, so the same reward can
                // show a different count for a different user.
                return m_reward == null ? 0 : m_reward.GetAmount(Session.current.user);
            }
        }

        public bool present2Exist
        {
            get
            {
                // True exactly when a second reward was supplied to the constructor.
                return (m_reward2 == null ? 0 : 1) != 0;
            }
        }

        /// <summary>
        /// もらえる報酬の名前.
        /// </summary>
        public string present2Name
        {
            get
            {
                return m_reward2 == null ? string.Empty : m_reward2.GetRewardName();
            }
        }

        /// <summary>
        /// もらえる報酬のアイコン.
        /// </summary>
        public SpriteRepresentation present2Icon
        {
            get
            {
                return m_reward2 == null ? null : m_reward2.GetIcon();
            }
        }

        /// <summary>
        /// もらえる報酬の個数.
        /// </summary>
        public int present2Count
        {
            get
            {
                return m_reward2 == null ? 0 : m_reward2.GetAmount(Session.current.user);
            }
        }

        public bool isLevelUp
        {
            get
            {
                return m_isLevelUp;
            }
        }

        public bool isCapture
        {
            get
            {
                // Always the opposite of isLevelUp, so every instance is either a level-up share
                // or a capture share.
                return !m_isLevelUp;
            }
        }

        public bool isAlreadyGet
        {
            get
            {
                return m_isAlready;
            }
        }

        /// <summary>
        /// faceBookシェア出来るかどうか.
        /// </summary>.
        public bool enableFacebook
        {
            get
            {
                return Session.current.shareScreenShotModel.enableFacebook;
            }
        }

        /// <summary>
        /// twitterシェア出来るかどうか.
        /// </summary>.
        public bool enableTWitter
        {
            get
            {
                return Session.current.shareScreenShotModel.enableTwitter;
            }
        }

        public string shareText
        {
            get
            {
                // The already-claimed message takes precedence. Otherwise, because isCapture
                // negates isLevelUp, one of the two later branches always runs, and both select
                // the same message.
                string ret = string.Empty;

                if (this.isAlreadyGet)
                {
                    ret = GameString.GetString(Common_msg.SHARE_PRESENT_GET_ALREAY);
                }
                else if (this.isLevelUp)
                {
                    ret = GameString.GetString(Common_msg.SHARE_PRESENT_GET);
                }
                else if (this.isCapture)
                {
                    ret = GameString.GetString(Common_msg.SHARE_PRESENT_GET);
                }
                return ret;
            }
        }

        /// <summary>
        /// シェア文言
        /// </summary>
        public string alreadyGetText
        {
            get
            {
                return GameString.GetString(Common_msg.SHARE_PRESENT_GET_ALREAY);
            }
        }
    }
}
