/*
 * Lets a new player choose one of two companies, then enters PseudoOpeningState with the chosen
 * company id. If either company has a non-zero choose rate, the choice is drawn at random and no
 * UI is shown. Otherwise a background and a selection panel appear, and picking a side shows a
 * secretary balloon for it. Cancel or back returns to Idle, and OK waits and fades out before the
 * transition. The view model's state decides which company GetCompanyDef returns.
 */
using UnityEngine;
using System.Collections;
using President.ViewModels;
using President.Models.Defs;
using Ease = iTween.EaseType;

namespace President.App.MainStates {
	public class SelectCompanyState : Base {
		SelectCompanyViewModel m_viewModel;
		PrefabHolder<GameObject> m_secretary;

		public SelectCompanyState() : base() {

		}

		
		protected override void EnterImpl() {
			// A non-zero rate on either side switches to the random draw, and this path never
			// creates the view model.
			if(CompanyDef.Bill.Value.chooseRate != 0 || CompanyDef.Zach.Value.chooseRate != 0) {
				StartCoroutine(InitializeForAuto());
				return;
			}

			m_viewModel = new SelectCompanyViewModel();
			m_viewModel.OnOk = OnOk;
			m_viewModel.OnCancel = OnCancel;
			m_viewModel.OnSelectBill = OnSelectBill;
			m_viewModel.OnSelectZach = OnSelectZach;

			Singleton<SoundManager>.Instance.PlayBGM("cty_bgm_Roulette_loop");
			StartCoroutine(Initialize());
		}


		
		protected override void LeaveImpl() {
			Singleton<SoundManager>.Instance.StopBGM("cty_bgm_Roulette_loop");
		}


		IEnumerator InitializeForAuto() {
			var panelPath = "IntroduceCompanyWindowPanel";
			PrewarmPanel(panelPath);
			
			yield return WaitForDownload();

			// Integer Random.Range(0, 100) yields 0 to 99; with Bill's rate at 30, r from 0 to 29
			// picks Bill and 30 to 99 picks Zach, and the recommendation id passed is 0.
			var r = Random.Range(0, 100);
			var company = r >= CompanyDef.Bill.Value.chooseRate ? CompanyDef.Zach : CompanyDef.Bill;

			manager.State<Main>().Enter<PseudoOpeningState>(s => s.SetCompanyId(company.id, 0));
		}


		IEnumerator Initialize() {
			var panelPath = "SelectCompanyWindowPanel";
			PrewarmPanel(panelPath);

			yield return WaitForDownload();

			var background = (GameObject)Instantiate(Resources.Load("Common/SelectCompanyBackground"));
			background.transform.parent = Main.Instance.transform;
			background.transform.localPosition = Vector3.zero;
			background.transform.localRotation = Quaternion.identity;
			background.transform.localScale = Vector3.one;
			background.GetComponent<SelectCompanyBackground>().Setup(() => {});

			m_basePanel = President.Views.PanelManager.Instance.Show<BasicPanel>(panelPath, m_viewModel);

			yield return Fade.Instance.In();
			yield return null;

		}


		void OnOk() {
			var company = GetCompanyDef();

			m_viewModel.ChangeState(SelectCompanyViewModel.State.CompanySelected);
			// Order of events: 1.2 seconds after the state change the screen fades out, then the
			// background and panel are removed, and 0.1 seconds later the opening state is
			// entered.
			UnityUtils.InvokeAfterSeconds(this, 1.2f, () => {
				UnityUtils.InvokeAfterCoroutine(this, Fade.Instance.Out(), () => {
					SelectCompanyBackground.Instance.Cleanup();
					Destroy(SelectCompanyBackground.Instance.gameObject);

					m_basePanel.Hide();

					UnityUtils.InvokeAfterSeconds(this, 0.1f, () => {
						// A company without a recommendation passes id 0.
						var recommendId = company.recommendation == null ? 0 : company.recommendation.id;
						manager.State<Main>().Enter<PseudoOpeningState>(s => s.SetCompanyId(company.id, recommendId));
					});
				});
			});

		}


		void OnCancel() {
			m_secretary.instance.GetComponent<EventBalloon>().FadeOutBottom();
			m_viewModel.ChangeState(SelectCompanyViewModel.State.Idle);
		}

		
		void OnSelectZach() {
			// Selections are ignored unless the view model is Idle, so the other side cannot be
			// picked while a balloon is showing until cancel or back resets it.
			if(m_viewModel.m_state != SelectCompanyViewModel.State.Idle) {
				return;
			}
			m_viewModel.ChangeState(SelectCompanyViewModel.State.ZachSelected);
			CreateSecretary(true);
		}


		void OnSelectBill() {
			if(m_viewModel.m_state != SelectCompanyViewModel.State.Idle) {
				return;
			}
			m_viewModel.ChangeState(SelectCompanyViewModel.State.BillSelected);
			CreateSecretary(false);
		}


		void CreateSecretary(bool isRight) {
			// The previous balloon is deactivated before its holder is replaced.
			if(m_secretary != null) {
				m_secretary.SetActive(false);
			}

			m_secretary = new PrefabHolder<GameObject>(Resources.Load("Panels/EventBalloon"), instance => {
				instance.transform.parent = m_basePanel.transform;
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localRotation = Quaternion.identity;
				instance.transform.localScale = Vector3.one;
				// Zach's balloon is built for the right side; ChangeState runs before
				// CreateSecretary, so GetCompanyDef already returns the selected company.
				instance.GetComponent<President.Binders.BindingContext>().SetViewModel(new SecretaryViewModel(isRight, GetCompanyDef(), "Positive"));
				instance.GetComponent<EventBalloon>().FadeInBottom();
			});

			m_secretary.SetActive(true);
		}


		public override void OnBack() {
			if(m_secretary != null) {
				m_secretary.instance.GetComponent<EventBalloon>().FadeOutBottom();
			}
			m_viewModel.ChangeState(SelectCompanyViewModel.State.Idle);
        }

		
		CompanyDef GetCompanyDef() {
			// Every state other than ZachSelected, including Idle, gives Bill's company
			// definition.
			return m_viewModel.m_state == SelectCompanyViewModel.State.ZachSelected ?
				Def<CompanyDef>.Get(Constants.ZachGoldCompanyId) : Def<CompanyDef>.Get(Constants.BillBanksCompanyId);
		}
	}
}
