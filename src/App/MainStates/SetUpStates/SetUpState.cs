using President.Models.WebPage;
using President.ViewModels;
using President.App.MainStates.SetUpStates.InternalStates;

namespace President.App.MainStates.SetUpStates
{
	/// <summary>
	/// The settings menu. Sound, security, performance and cache settings run as internal states
	/// over the menu; the other entries are states of their own that come back here.
	/// </summary>
	public class SetUpState : Base, IHasStateHolder
	{
		StateHolder m_stateHolder = new StateHolder();
		IStateHolder IHasStateHolder.GetStateHolder() { return m_stateHolder; }

		SetUpViewModel m_viewModel;
		BasicPanel m_panel;

		protected override void EnterImpl()
		{
			m_viewModel = new SetUpViewModel(prefs, settings);
			m_viewModel.OnRequestClose += OnClose;
			m_viewModel.OnRequestBack += OnClose;
			m_viewModel.OnSecurity += OnSecurity;
			m_viewModel.OnChangeBGMVolume += OnChangeBGMVolume;
			m_viewModel.OnChangeSEVolume += OnChangeSEVolume;
			m_viewModel.OnReleaseSE += OnReleaseSE;
			m_viewModel.OnAccount += () => Enter<AccountMenuState>();
			m_viewModel.OnProfile += OnProfile;
			m_viewModel.OnPush += () => Enter<PushSettingsState>();
			m_viewModel.OnAdvancedSettings += () => this.LState().Enter<AdvancedSettingsState>();
			m_viewModel.OnLanguageSettings += () => Enter<LanguageSettingsState>();
			m_viewModel.OnClearCache += () => this.LState().Enter<ClearCasheState>();
			m_viewModel.OnSavePower += OnSavePower;
			m_viewModel.OnTermsOfService += () => ShowWebView(new TermsOfService());
			m_viewModel.OnPrivacyPolicy += () => ShowWebView(new PrivacyPolicy());
			m_viewModel.OnGoldTos += () => ShowWebView(new GoldTOS());
			m_viewModel.OnComTrans += () => ShowWebView(new CommercialTransactions());
			m_viewModel.OnPayment += () => ShowWebView(new FundSettlement());
			m_viewModel.OnLicense += () => ShowWebView(new License());
			m_viewModel.OnInquiry += () => ShowWebView(new Inquiry());
			m_viewModel.OnGoldSummary += () => ShowWebView(new GoldSummary());

			m_panel = panels.Show<BasicPanel>("SetUpPanel", m_viewModel);
			this.LState().Enter<OffState>();
		}

		protected override void LeaveImpl()
		{
			this.LState().Leave();
			// Volume changes are kept only in memory while the menu is open.
			prefs.Save();
		}

		/// <summary>
		/// Redraws the menu after an internal state changed a setting.
		/// </summary>
		public void SetDirty()
		{
			m_viewModel.SetDirty();
		}

		/// <summary>
		/// Back closes an open internal screen first, then the menu.
		/// </summary>
		public override void OnBack()
		{
			if (this.GetCurrentLState() is OffState) {
				OnClose();
			} else {
				this.LState().Enter<OffState>();
			}
		}

		void OnClose()
		{
			Enter<InGameState>();
		}

		void OnSecurity()
		{
			if (settings == null) return;

			if (settings.enableSecurity) {
				this.LState().Enter<SecurityOffState>();
			} else {
				this.LState().Enter<SecurityOnState>();
			}
		}

		void OnChangeBGMVolume(float volume)
		{
			prefs.BGMVolume = volume;
			Singleton<SoundManager>.Instance.ApplySettings(prefs.BGMVolume, prefs.SEVolume);
		}

		void OnChangeSEVolume(float volume)
		{
			prefs.SEVolume = volume;
			Singleton<SoundManager>.Instance.ApplySettings(prefs.BGMVolume, prefs.SEVolume);
		}

		/// <summary>
		/// Plays a sample at the new volume when the slider is let go.
		/// </summary>
		void OnReleaseSE()
		{
			Singleton<SoundManager>.Instance.PlaySE("022_tap_coin_get");
		}

		void OnSavePower(object rate)
		{
			prefs.SavePowerRate = (float)rate;
			prefs.Apply(false);
		}

		void OnProfile()
		{
			// Opened from this menu, the profile returns here rather than to a caller's action.
			MyProfileState.OnCloseAction = null;
			Enter<MyProfileState>();
		}

		void ShowWebView(IWebPage page)
		{
			Enter<WebViewState>(state => state.Initialize(page, () => Enter<SetUpState>()));
		}
	}
}
