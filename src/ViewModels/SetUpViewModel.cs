/*
 * Exposes settings-screen state and commands to a view: volume levels read from the stored player
 * preferences, feature flags from an optional settings model, and one command event per menu entry
 * that the screen can raise. Slider changes pass through private handlers that clamp the value
 * before forwarding it to the volume events. Most command events start with an empty handler, so
 * raising them needs no subscriber.
 */
using System;
using UnityEngine;

namespace President.ViewModels
{
    public class SetUpViewModel : BasicViewModel
    {
        protected Models.PlayerPrefsModel m_playerPrefs;
        protected Models.SettingModel m_settings;

        /// <summary>
        /// settings may be null, and the stopper and security flags then read as false. The serial
        /// flag is fixed here and cannot change afterwards, since its setter is private.
        /// </summary>
        public SetUpViewModel(Models.PlayerPrefsModel playerPrefs, Models.SettingModel settings = null, bool serialButtonEnabled = true)
        {
            m_playerPrefs = playerPrefs;
            m_settings = settings;
            isSerialEnabled = serialButtonEnabled;
        }

        public event Command OnStopper = () => { };

        public event Command OnSecurity = () => { };

        public event Action<float> OnChangeBGMVolume;

        public event Action<float> OnChangeSEVolume;

        public event Command OnReleaseSE;

        public event Command OnAccount = () => { };

        public event Command OnProfile = () => { };

        public event Command OnPush = () => { };

        public event Command OnAdvancedSettings = () => { };

        public event Command OnLanguageSettings = () => { };

        public event Command OnSerial = () => { };

        public event Command OnClearCache = () => { };

        public event CommandWithArg OnSavePower = (_) => { };

        public event Command OnTermsOfService = () => { };

        public event Command OnPrivacyPolicy = () => { };

        public event Command OnGoldTos = () => { };

        public event Command OnComTrans = () => { };

        public event Command OnPayment = () => { };

        public event Command OnLicense = () => { };

        public event Command OnInquiry = () => { };

        public event Command OnGoldSummary = () => { };
       
        /// <summary>
        /// Unboxes the slider value as a float and clamps it into 0..1 before forwarding, so 1.3 is
        /// sent as 1 and -0.2 as 0.
        /// </summary>
        private void OnSlideBGM(object value)
        {
            var newVolume = (float)value;
            newVolume = Mathf.Clamp01(newVolume);
            OnChangeBGMVolume(newVolume);
        }

        private void OnSlideSE(object value)
        {
            var newVolume = (float)value;
            newVolume = Mathf.Clamp01(newVolume);
            OnChangeSEVolume(newVolume);
        }

        public float bgm
        {
            get { return m_playerPrefs.BGMVolume; }
        }

        public float se
        {
            get { return m_playerPrefs.SEVolume; }
        }

        public bool isStopperEnabled
        {
            get { return m_settings != null && m_settings.enableStopper; }
        }

        public bool isSecurityEnabled
        {
            get { return m_settings != null && m_settings.enableSecurity; }
        }

        public bool isSerialEnabled { get; private set; }
    }

}
