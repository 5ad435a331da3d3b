/*
 * Holds the account's settings as read from the fields named in each SerializableField attribute:
 * the push switches, in-app notification, stopper, security and report flags, language, account
 * type, linked-platform flags and email. Most values have plain getters and setters that change
 * only this local copy, and nothing here sends a change anywhere. inviteCode is reformatted on
 * each read. accountType converts between the stored int and the AccountType enum. platform routes
 * to either gameCenter or google, depending on AccountUtil.IsGameCenter().
 */
using UnityEngine;
using System;

namespace President.Models
{
    /// <summary>
    /// アカウント情報
    /// </summary>
    public class SettingModel
    {
        /// <summary>
        /// Nothing in this class writes the raw code; inviteCode below only reformats it on read.
        /// </summary>
        [SerializableField("inviteCode")]
        protected string m_inviteCode;

        /// <summary>
        /// 招待コード
        /// </summary>
        public string inviteCode
        {
            get
            {
                // Splits the stored code into groups of three, three and the rest, joined by
                // hyphens; for example, 123456789 reads as 123-456-789. The code must be at least
                // six characters long, because Substring(3, 3) throws when fewer than six remain,
                // and a null code throws as well. With exactly six characters, the last group is
                // empty, giving 123-456-.
                return m_inviteCode.Substring(0, 3) + "-" + m_inviteCode.Substring(3, 3) + "-" + m_inviteCode.Substring(6);
            }
        }

        /// <summary>
        /// カスタムメッセージのプッシュ通知
        /// </summary>
        [SerializableField("enablePush")]
        protected bool m_enablePush = false;

        /// <summary>
        /// x の enablePush
        /// </summary>
        public bool enablePush
        {
            get
            {
                return m_enablePush;
            }

            set
            {
                m_enablePush = value;
            }
        }

        /// <summary>
        /// PVPのプッシュ通知
        /// </summary>
        [SerializableField("enablePushPvp")]
        protected bool m_enablePushPvp = false;

        /// <summary>
        /// x の enablePushPvp
        /// </summary>
        public bool enablePushPvp
        {
            get
            {
                return m_enablePushPvp;
            }

            set
            {
                m_enablePushPvp = value;
            }
        }

        /// <summary>
        /// アプリ内通知を処理 (サーバーからフレンドのチャット通信)
        /// </summary>
        [TemporaryOptional]
        [SerializableField("enableInAppNotification")]
        protected bool m_enableInAppNotification = true;

        /// <summary>
        /// アプリ内通知を処理 (サーバーからフレンドのチャット通信)
        /// </summary>
        public bool enableInAppNotification
        {
            // The field is initialised to true while both push flags start at false, so a freshly
            // constructed SettingModel has in-app notifications on.
            get
            {
                return m_enableInAppNotification;
            }

            set
            {
                m_enableInAppNotification = value;
            }
        }

        /// <summary>
        /// Has no initializer, so the value is false until it is loaded or set.
        /// </summary>
        [SerializableField("enableStopper")]
        protected bool m_enableStopper;

        /// <summary>
        /// x の enableStopper
        /// </summary>
        public bool enableStopper
        {
            get
            {
                return m_enableStopper;
            }

            set
            {
                m_enableStopper = value;
            }
        }

        /// <summary>
        /// 他のプレイヤーからのチャット通信
        /// </summary>
        [SerializableField("enableSecurity")]
        protected bool m_enableSecurity;

        /// <summary>
        /// x の enableSecurity
        /// </summary>
        public bool enableSecurity
        {
            get
            {
                return m_enableSecurity;
            }

            set
            {
                m_enableSecurity = value;
            }
        }

        /// <summary>
        /// Marked Optional, unlike enableStopper and enableSecurity.
        /// </summary>
        [SerializableField("enableReport")]
        [Optional]
        protected bool m_enableReport;

        /// <summary>
        /// x の enableReport
        /// </summary>
        public bool enableReport
        {
            get
            {
                return m_enableReport;
            }

            set
            {
                m_enableReport = value;
            }
        }

        /// <summary>
        /// iso言語コード
        /// </summary>
        [SerializableField("language", "iso言語コード")]
        protected Language m_language;

        /// <summary>
        /// x の language
        /// </summary>
        public Language language
        {
            // Has no setter, so only loaded data fills it.
            get { return m_language; }
        }

        [Obsolete]
        [SerializableField("isAdvancedUser")]
        [TemporaryOptional]
        protected bool m_isAdvancedUser = false;

        public bool isAdvancedUser
        {
            get
            {
                return m_isAdvancedUser;
            }
            set
            {
                m_isAdvancedUser = value;
            }
        }

        [SerializableField("accountType")]
        [TemporaryOptional]
        protected int m_accountType;

        public AccountType accountType
        {
            get
            {
                // Casts the stored int to AccountType without checking that it is a defined
                // member, so an unknown number comes back as an unnamed enum value. The setter
                // stores the enum's underlying number.
                return (AccountType)m_accountType;
            }
            set
            {
                m_accountType = (int)value;
            }
        }

        [SerializableField("facebook")]
        [TemporaryOptional]
        protected bool m_facebook;

        public bool facebook
        {
            get
            {
                return m_facebook;
            }
            set
            {
                m_facebook = value;
            }
        }

        [SerializableField("gameCenter")]
        [TemporaryOptional]
        protected bool m_gameCenter;

        public bool gameCenter
        {
            get
            {
                return m_gameCenter;
            }
            set
            {
                m_gameCenter = value;
            }
        }

        [SerializableField("google")]
        [TemporaryOptional]
        protected bool m_google;

        public bool google
        {
            get
            {
                return m_google;
            }
            set
            {
                m_google = value;
            }
        }

        /// <summary>
        /// Chooses the flag from AccountUtil.IsGameCenter(): when it returns true, both get and set
        /// go to gameCenter; otherwise they go to google. facebook is never touched. The check runs
        /// on every access.
        /// </summary>
        public bool platform
        {
            get
            {
                if (AccountUtil.IsGameCenter())
                {
                    return gameCenter;
                }
                else
                {
                    return google;
                }
            }

            set
            {
                if (AccountUtil.IsGameCenter())
                {
                    gameCenter = value;
                }
                else
                {
                    google = value;
                }
            }
        }

        /// <summary>
        /// Optional and has no initializer, so it stays null until it is loaded or set.
        /// </summary>
        [SerializableField("email")]
        [Optional]
        protected string m_email;

        public string email
        {
            get
            {
                return m_email;
            }
            set
            {
                m_email = value;
            }
        }

        public void Apply()
        {
        }
    }
}
