/*
 * Sound settings view model built on the setup view model with no settings model, so its stopper
 * and security flags read false. It declares its own volume events, clamping slider handlers,
 * volume properties and release command. These hide the inherited members of the same names, so
 * code holding this type reaches them instead.
 */
using System;

namespace President.ViewModels
{
    using Models;

    public class SoundSettingsViewModel : SetUpViewModel
    {

        public Command OnReleaseSE;


        public SoundSettingsViewModel(PlayerPrefsModel prefs)
            : base(prefs)
        {

        }


        public event Action<float> OnChangeBGMVolume;

        public event Action<float> OnChangeSEVolume;

        private void OnSlideBGM(object value)
        {
            var newVolume = (float)value;
            newVolume = UnityEngine.Mathf.Clamp01(newVolume);
            OnChangeBGMVolume(newVolume);
        }

        private void OnSlideSE(object value)
        {
            var newVolume = (float)value;
            newVolume = UnityEngine.Mathf.Clamp01(newVolume);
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
    }
}
