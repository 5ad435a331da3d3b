/*
 * Holds the city log screen state. It wraps a CityLogModel and builds one CityLogElementViewModel
 * per log, wiring each element's replay and revenge events to the callbacks given at construction.
 * Elements call back into OnVisit and OnReadPM, which raise this view model's visit and mail-read
 * events.
 */
using System;
using System.Collections.Generic;
using President.Models;

namespace President.ViewModels.PanelStorage
{
    /// <summary>
    /// 都市ログビューモデル
    /// </summary>
    public class CityLogViewModel : ViewModel
    {
        /// <summary>
        /// 閉じる時のコールバック
        /// </summary>
        public event Command OnClose;

        /// <summary>
        /// 都市ログ内に表示するエレメント
        /// </summary>
        public List<CityLogElementViewModel> logs { get { return m_elements; } }

        /// <summary>
        /// バナー画像のパス
        /// </summary>
        public string banner { get { return m_model.bannerPath; } }

        /// <summary>
        /// バナーボタンがクリックされた時
        /// </summary>
        public event Command OnBanner;

        /// <summary>
        /// 訪問ボタンが押された時を表すイベントです。
        /// </summary>
        public event Action<LogModel> OnVistFriend;

        /// <summary>
        /// PMを既読にした時のイベント
        /// </summary>
        public event Command OnReadMail;

        CityLogModel m_model;
        List<CityLogElementViewModel> m_elements = new List<CityLogElementViewModel>();

        public CityLogViewModel(CityLogModel model, Action<int> replayCallback, Action<int> revengeCallback)
        {
            m_model = model;

            foreach (var log in m_model.logs)
            {
                var element = new CityLogElementViewModel(log, this);
                element.OnReplay += replayCallback;
                element.OnRevenge += revengeCallback;
                // Inserting at index 0 reverses the model's order, so the last log in m_model.logs
                // appears first in logs.
                m_elements.Insert(0, element);
            }

        }

        /// <summary>
        /// 訪問する時のコールバック。
        /// </summary>
        public void OnVisit(LogModel model)
        {
            // Forwards the element's log to the OnVistFriend subscribers.
            OnVistFriend.SafeInvoke(model);
        }

        public void OnReadPM()
        {
            OnReadMail.SafeInvoke();
        }
    }
}
