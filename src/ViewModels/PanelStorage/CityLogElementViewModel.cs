/*
 * Presents one city log entry to the UI, splitting most properties between attack logs (those with
 * attackLog set) and other logs. Attack logs show the attacker's rank, develop points and name,
 * and can raise the revenge or replay callbacks. Other logs show their own message and wrap their
 * time text in a color tag taken from the model. Icon and category properties map enum values to
 * sprite names, and the visit and read actions go back to the parent CityLogViewModel, which
 * raises its own events.
 */
using President.Models;
using System;

namespace President.ViewModels.PanelStorage
{
    /// <summary>
    /// ViewModel for CityLogElement.
    /// </summary>
    public class CityLogElementViewModel : ViewModel
    {
        /// <summary>
        /// Set once by the constructor; OnVisit and OnRead forward to it.
        /// </summary>
        public CityLogViewModel m_parent;
        public LogModel m_model;

        /// <summary>
        /// 「仕返しする」ボタンが押された時に発行されるコールバック。
        /// </summary>
        public event Action<int> OnRevenge;

        /// <summary>
        /// 「リプレイを見る」ボタンが押された時に発行されるコールバック。
        /// </summary>
        public event Action<int> OnReplay;

        public CityLogElementViewModel(LogModel model, CityLogViewModel parent)
        {
            m_parent = parent;
            m_model = model;
        }

        /// <summary>
        /// Ignored for non-attack logs. Otherwise it passes the attacker's user id to the OnRevenge
        /// subscribers.
        /// </summary>
        public void OnRevengeButton()
        {
            if (!isAttackLog) return;
            OnRevenge(m_model.attackLog.user.id);
        }

        public void OnReplayButton()
        {
            if (!isAttackLog) return;
            // Passes the attack's userAttackId rather than the attacker's user id.
            OnReplay(m_model.attackLog.userAttackId);
        }

        /// <summary>
        /// アタックログかどうか調べます。
        /// </summary>
        public bool isAttackLog { get { return m_model.attackLog != null; } }

        /// <summary>
        /// 敵のRankを表示します。
        /// </summary>
        public string rank
        {
            get
            {
                // Shows the attacker's level; non-attack logs get an empty string.
                if (isAttackLog)
                {
                    return m_model.attackLog.user.level.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// コロニーの開発力を表示します。
        /// </summary>
        public string dp
        {
            get
            {
                if (isAttackLog)
                {
                    return m_model.attackLog.developPoint.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 登録された時間を表示します。
        /// </summary>
        public string time
        {
            get
            {
                var localTime = m_model.time.ToLocalTime();
                // Local time written as year.MM.dd HH:mm, with two-digit month, day, hour and
                // minute.
                var str = localTime.Year.ToString() + "." + localTime.Month.ToString("D2") + "." + localTime.Day.ToString("D2") + " " + localTime.Hour.ToString("D2") + ":" + localTime.Minute.ToString("D2");
                if (isAttackLog)
                {
                    return str;
                }
                else
                {
                    // timeColorTag becomes the color value of a rich-text tag.
                    return string.Format("<color={0}>{1}</color>", m_model.timeColorTag, str);
                }
            }
        }

        /// <summary>
        /// ログが発生した時間を表示します。
        /// </summary>
        public string timeBefore
        {
            get
            {
                // Elapsed time since the log. One unit is chosen and only that component is shown.
                // Example: 90 minutes fails the hour test and shows ts.Hours = 1, while 2 days 5
                // hours shows 2. Anything under a minute, including a log time later than
                // TimeProvider.time, uses the fixed seconds text.
                var ts = TimeProvider.time - m_model.time;
                if (ts < TimeSpan.FromMinutes(1))
                {
                    return ColoredTime(GameString.GetString(Message.Common_msg.PLAYLOG_SECONDS));
                }
                else if (ts < TimeSpan.FromHours(1))
                {
                    return ColoredTime(string.Format(GameString.GetString(Message.Common_msg.PLAYLOG_MINUTES), ts.Minutes));
                }
                else if (ts < TimeSpan.FromDays(1))
                {
                    return ColoredTime(string.Format(GameString.GetString(Message.Common_msg.PLAYLOG_HOURS), ts.Hours));
                }
                else
                {
                    return ColoredTime(string.Format(GameString.GetString(Message.Common_msg.PLAYLOG_DAYS), ts.Days));
                }
            }
        }

        string ColoredTime(string t)
        {
            // Attack logs stay uncolored, the same as in time.
            if (isAttackLog)
            {
                return t;
            }
            else
            {
                return string.Format("<color={0}>{1}</color>", m_model.timeColorTag, t);
            }
        }
        
        /// <summary>
        /// ログに表示するタイトルを表示します。
        /// </summary>
        public string message
        {
            get
            {
                // ログに表示する文を整形
                if (isAttackLog)
                {
                    // Attack logs show a fixed localized line naming the attacker.
                    return string.Format(GameString.GetString(Message.Common_msg.LOG_ATTACK_REC), userName);
                }
                else
                {
                    // Turns <br> markup in the stored message into newlines for display.
                    return m_model.message.Replace("<br>", "\n");
                }
            }
        }

        /// <summary>
        /// ユーザーの名前を表示します。
        /// </summary>
        public string userName
        {
            get
            {
                if (isAttackLog)
                {
                    return m_model.attackLog.user.name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// カテゴリーのアイコン名を返します。
        /// </summary>
        public string category
        {
            get
            {
                // NEWS and MAIL share the News sprite, and unlisted categories give null. Example:
                // FRIEND yields "CB_UI_Text_LogFriend_A_001".
                switch (m_model.category)
                {
                    case LogCategory.FRIEND:
                        return CreateCategoryIconName("Friend");
                    case LogCategory.PANIC:
                        return CreateCategoryIconName("Panic");
                    case LogCategory.NEWS:
                    case LogCategory.MAIL:
                        return CreateCategoryIconName("News");
                    case LogCategory.EVENT:
                        return CreateCategoryIconName("Event");
                    case LogCategory.MATCHING:
                        return CreateCategoryIconName("Maching");
                    default:
                        return null;
                }
            }
        }

        string CreateCategoryIconName(string name)
        {
            return "CB_UI_Text_Log" + name + "_A_001";
        }

        /// <summary>
        /// アイコンのパスを返します。
        /// </summary>
        public string icon
        {
            get
            {
                // CAT and GOLDMINE use numbered gauge sprites, and CRIME, FIRE and PLAGUE use sign
                // sprites. Example: FIRE yields "CB_UI_Sign_Fire01_A_001". Any other icon,
                // including NONE, gives null.
                switch (m_model.icon)
                {
                    case LogIcon.CAT:
                        return CreateIconName("10");
                    case LogIcon.GOLDMINE:
                        return CreateIconName("11");
                    case LogIcon.CRIME:
                        return CreateSignName("Crime");
                    case LogIcon.FIRE:
                        return CreateSignName("Fire");
                    case LogIcon.PLAGUE:
                        return CreateSignName("Plague");
                }
                return null;
            }
        }

        string CreateIconName(string name)
        {
            return "CB_UI_Icon_gauge_" + name + "_A_001";
        }
        string CreateSignName(string name)
        {
            return "CB_UI_Sign_" + name + "01_A_001";
        }

        public float iconScale
        {
            get
            {
                // Scales follow the same grouping as icon: 0.5 for gauge sprites, 0.36 for sign
                // sprites and 1 otherwise.
                switch (m_model.icon)
                {
                    case LogIcon.CAT:
                    case LogIcon.GOLDMINE:
                        return 0.5f;
                    case LogIcon.CRIME:
                    case LogIcon.FIRE:
                    case LogIcon.PLAGUE:
                        return 0.36f;
                }
                return 1;
            }
        }

        /// <summary>
        /// アイコン表示するかどうか。
        /// </summary>
        public bool hasIcon
        {
            get
            {
                return m_model.icon != LogIcon.NONE;
            }
        }

        public bool isVisitor
        {
            get
            {
                // A log with a user attached counts as a visitor entry.
                return m_model.user != null;
            }
        }

        public bool isMail
        {
            get
            {
                return m_model.category == LogCategory.MAIL;
            }
        }

        /// <summary>
        /// 訪問ボタンが押された時のコールバック。
        /// </summary>
        public void OnVisit()
        {
            m_parent.OnVisit(m_model);
        }

        public void OnRead()
        {
            m_parent.OnReadPM();
        }

    }
}
