/*
 * Holds the display state of a surprise item: hit points, a percentage that starts at 100, and
 * visibility flags. Balloon and open taps are forwarded to callbacks supplied by whoever creates
 * it.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    public class SurpriseViewModel : ViewModel
    {

        public int m_hp;
        public int m_percentage;
        public bool m_isShowBalloon;
        public bool m_isShowTapTreasure;
        public bool m_isShowProgress;

        
        private System.Action m_OnBalloonAction;
        private System.Action m_OnOpenAction;
        /// <summary>
        /// The tap-treasure and progress flags are not set here, so they start false. Either
        /// callback may be null.
        /// </summary>
        public SurpriseViewModel(int hp,bool isShowBalloon, System.Action onBalloon,System.Action onOpen)
        {
            m_hp = hp;
            m_percentage = 100;
            m_isShowBalloon = isShowBalloon;
            m_OnBalloonAction = onBalloon;
            m_OnOpenAction = onOpen;
        }
        
       
        public int hp{
            get{
                return m_hp;
            }
        }
        public int percentage
        {
            get
            {
                return m_percentage;
            }
        }
        public string percentageString
        {
            get
            {
                return m_percentage.ToString();
            }
        }

        public bool isShowBalloon
        {
            get
            {
                return m_isShowBalloon;
            }
        }
        public bool isShowTapTreasure
        {
            get
            {
                return m_isShowTapTreasure;
            }
        }
        public bool isShowProgress
        {
            get
            {
                return m_isShowProgress;
            }
        }

        /// <summary>
        /// Each handler checks for null first, so a view model built without that callback ignores
        /// the tap instead of throwing.
        /// </summary>
        public void OnBalloon()
        {
            if (m_OnBalloonAction != null)
            {
                m_OnBalloonAction();
            }
        }
        public void OnOpen()
        {
            if (m_OnOpenAction != null)
            {
                m_OnOpenAction();
            }
        }

       

    }
}
