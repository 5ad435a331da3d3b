/*
 * Drives the on-building buyout bar and its feedback from building model events. OnUpdateBuilding
 * moves currentStatus between NORMAL and BUYOUT. It shows the bar when the session's buyouts
 * target this building. On completion, cancel or oppose events it hides the bar and posts logos
 * and alert-log messages. While in BUYOUT, each update recomputes elapsed against total buyout
 * time to fill the progress bar, tinted by the buyer's rank-tab colour. Releasing the handler
 * hides the bar and returns to NORMAL.
 */
using System;
using UnityEngine;
using President.Models;
using President.Models.Skills;

namespace President.Grid
{

    /// <summary>
    /// 建造物の買い取りシステム。
    /// </summary>
    public class BuyoutController : BuildingHandler
    {
        /// <summary>
        /// Wraps the bar prefab; the setup callback in Awake configures each instance the holder
        /// creates.
        /// </summary>
        private PrefabHolder<BuyoutBar> m_BuyoutBarInstance;

        /// <summary>
        /// Only NORMAL and BUYOUT are assigned in this class.
        /// </summary>
        private Status currentStatus = Status.NORMAL;

        [Serializable]
        public class Params
        {
            [SerializeField]
            public BuyoutBar buyoutBar;
        }

        public enum Status
        {
            /// <summary>
            /// 買取中ではない。
            /// </summary>
            NORMAL,
            /// <summary>
            /// 買取中。
            /// </summary>
            BUYOUT,
            /// <summary>
            /// 加速中。
            /// </summary>
            COMPLETENOW,
            /// <summary>
            /// 買取完了。
            /// </summary>
            COMPLETED
        }

        void Awake()
        {
            // Places the bar on the building's balloon root, pushed 100 units toward the camera on
            // z. It points both buttons at this game object by method name and resets the bar.
            m_BuyoutBarInstance = new PrefabHolder<BuyoutBar>(parameters.buyoutController.buyoutBar, instance =>
			{
			    instance.transform.Setup(building.balloonRoot, new Vector3(0, 0, -100));
			    instance.Progress.Total = 10;
			    instance.CompleteButton.Receiver = gameObject;
                instance.CompleteButton.Method   = "CompleteBuyout";
                instance.BuyoutButton.Receiver = gameObject;
                instance.BuyoutButton.Method   = "CompleteBuyoutOtherUser";
			    instance.Reset();
			});
        }

		public override bool DispatchMultiple()
		{
			return true;
		}

		/// <summary>
		/// Spawns the success or failure logo 50 units above the balloon root with identity
		/// rotation and unit scale, then destroys it after 3 seconds.
		/// </summary>
		private void PlayEffect(bool isBuyout)
		{
			// This local Building, resolved through GridFacade from the handler's model, hides the
			// inherited building field inside this method.
			Building building = SingletonBehaviour<GridFacade>.Instance.Retrieve(this.building.buildingModel);

			GameObject logo;
			if (isBuyout == true)
			{
				logo = (GameObject)GameObject.Instantiate(Resources.Load("Logo/logo_buy_ok"));
				logo.transform.parent = building.balloonRoot.transform;
				logo.transform.localPosition = new Vector3(0, 50, 0);
				logo.transform.localRotation = Quaternion.identity;
				logo.transform.localScale = Vector3.one;
				UnityEngine.Object.Destroy(logo, 3.0f);
			}
			else
			{
				logo = (GameObject)GameObject.Instantiate(Resources.Load("Logo/logo_buy_fault"));
				logo.transform.parent = building.balloonRoot.transform;
				logo.transform.localPosition = new Vector3(0, 50, 0);
				logo.transform.localRotation = Quaternion.identity;
				logo.transform.localScale = Vector3.one;
				UnityEngine.Object.Destroy(logo, 3.0f);
			}
		}

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			BuildingModel model = evt.source as BuildingModel;

			// Enters BUYOUT the first time the session reports this building as a buyout target.
			// The status check keeps later updates from re-activating the bar.
			if (building.buildingModel != null && President.Models.Session.current.buyouts.IsTargeting(building.buildingModel) && currentStatus != Status.BUYOUT)
			{
				m_BuyoutBarInstance.SetActive(true);
				currentStatus = Status.BUYOUT;
			}
			
			// Completion, cancel and oppose share the same teardown: end the bar's buyout, hide
			// it, and return to NORMAL. After that, each event posts its own feedback only when
			// its param is BuyoutEventArgs.
			if( evt.type == BuildingModel.EventType.BUYOUTCOMPLETED )
			{
				if(m_BuyoutBarInstance != null)
				{
					if(m_BuyoutBarInstance.instance != null)
					{
						m_BuyoutBarInstance.instance.EndBuyout();
					}
					m_BuyoutBarInstance.SetActive(false);
				}

				currentStatus = Status.NORMAL;

				BuildingModel.BuyoutEventArgs param = evt.param as BuildingModel.BuyoutEventArgs;
				if (param != null)
				{
					PlayEffect(param.isBuyout);
					ShowBuyoutAlertLog(model, param);
				}
			}
			
			if(evt.type == BuildingModel.EventType.BUYOUT_CANCEL)
			{
					if(m_BuyoutBarInstance != null)
					{
						if(m_BuyoutBarInstance.instance != null)
						{
							m_BuyoutBarInstance.instance.EndBuyout();
						}
						m_BuyoutBarInstance.SetActive(false);
					}
					currentStatus = Status.NORMAL;

				BuildingModel.BuyoutEventArgs param = evt.param as BuildingModel.BuyoutEventArgs;
				if (param != null)
				{
					ShowBuyoutCancelAlertLog(model, param);
				}
			}
			
			if(evt.type == BuildingModel.EventType.BUYOUT_OPPOSED)
			{
					if(m_BuyoutBarInstance != null)
					{
						if(m_BuyoutBarInstance.instance != null)
						{
							m_BuyoutBarInstance.instance.EndBuyout();
						}
						m_BuyoutBarInstance.SetActive(false);
					}
					currentStatus = Status.NORMAL;

				BuildingModel.BuyoutEventArgs param = evt.param as BuildingModel.BuyoutEventArgs;
				if (param != null)
				{
					ShowBuyoutOpposeAlertLog(model, param);
				}
			}

			// A BUYOUT event sets the status without showing the bar; the remaining-time block
			// below activates it.
			if(evt.type == BuildingModel.EventType.BUYOUT)
			{
				currentStatus = Status.BUYOUT;
			}

			//残り時間について
			if (currentStatus == Status.BUYOUT)
			{
				// boost and quickTo12h are both 1, so totalTime is just the buyout duration in
				// seconds; for example, a 2-hour buyout gives 7200.
				var boost = 1;
				var quickTo12h = 1;
				var totalTime = building.buildingModel.GetBuyoutTime().TotalSeconds * boost * quickTo12h;
				var lastBuyout = President.Models.Session.current.buyouts.GetLatestBuyoutModel(building.buildingModel);
				// With no recorded buyout for this building, the method stops here and leaves the
				// status as BUYOUT.
				if (lastBuyout == null)
					return;
				var elapsedTime = (TimeProvider.time - lastBuyout.startedAt).TotalSeconds;
				// The comparison is strict, so with 7200 total, 7300 elapsed finishes the buyout
				// and 7200 elapsed does not.
				bool isFinished = (totalTime < elapsedTime);
				if (!isFinished)
				{
					m_BuyoutBarInstance.SetActive(true);
					Color color = Color.white;
					// The bar stays white unless the event carries the buyer and that buyer has a
					// rank tab with one of the four listed colours.
					BuildingModel.BuyoutEventArgs param = evt.param as BuildingModel.BuyoutEventArgs;
					
					if(param != null){

						UserModel user = Session.current.SearchUserModelFromId(param.buyoutUser.id);
						
						if(user != null){
							PvPRankTab tab = GameUI.Instance.MultiUI.PvPRankList.SearchTab(user);
							
							if (tab == null)
							{
								// Without a rank tab the method returns after activating the bar,
								// so PlayBuyout and the progress update are skipped for this
								// event.
								return;
							}
							
							switch (tab.color)
							{
							case PvPRankTab.ColorType.YELLOW:
								color = new Color(1, 1, 0.5f, 1);
								break;
							case PvPRankTab.ColorType.RED:
								color = new Color(1, 0.5f, 0.5f, 1);
								break;
							case PvPRankTab.ColorType.BLUE:
								color = new Color(0.5f, 0.85f, 1, 1);
								break;
							case PvPRankTab.ColorType.GREEN:
								color = new Color(0.5f, 1, 0.5f, 1);
								break;
							}
						}
					}
					
					m_BuyoutBarInstance.instance.PlayBuyout(color);
					
					if(m_BuyoutBarInstance.instance){
						var buildingBar = m_BuyoutBarInstance.instance.GetComponent<BuildingBar>();
						// Filling the progress bar with total and elapsed seconds; for example,
						// 7200 and 1800 give a quarter-filled bar.
						buildingBar.Progress.Total = totalTime;
						buildingBar.Progress.Current = elapsedTime;
						buildingBar.Progress.UpdateProgress();
						buildingBar.type = BuildingBar.ProgresType.SEND_BUYOUT;
					}
				}
				else
				{
					// Once elapsed time passes the total, the bar is torn down just as for a
					// completion event, but without a logo or log.
					if(m_BuyoutBarInstance != null)
					{
						if(m_BuyoutBarInstance.instance != null)
						{
							m_BuyoutBarInstance.instance.EndBuyout();
						}
						m_BuyoutBarInstance.SetActive(false);
					}
					currentStatus = Status.NORMAL;
				}
			}
		}

		/// <summary>
		/// Only two users get a message. The building's owner (param.self) gets the BUYOUTED texts,
		/// the buyer gets the BUYOUT texts, and each is formatted with the building's name.
		/// </summary>
		private void ShowBuyoutAlertLog(BuildingModel model, BuildingModel.BuyoutEventArgs param) {

			if(param.self.IsSameUser(facade.currentUser)) {
				if(param.isBuyout) {
					AlertLog.Instance.AddMessage(string.Format(GameString.GetString(Message.Common_msg.BUYOUTED_SUCCESS_LOG), model.def.name));
				} else {
					AlertLog.Instance.AddMessage(string.Format(GameString.GetString(Message.Common_msg.BUYOUTED_FAIL_LOG), model.def.name));
				}
			} else if(param.buyoutUser.IsSameUser(facade.currentUser)) {
				if(param.isBuyout) {
					AlertLog.Instance.AddMessage(string.Format(GameString.GetString(Message.Common_msg.BUYOUT_SUCCESS_LOG), model.def.name));
				} else {
					AlertLog.Instance.AddMessage(string.Format(GameString.GetString(Message.Common_msg.BUYOUT_FAIL_LOG), model.def.name));
				}
			}
		}

		/// <summary>
		/// Only the buyer is told that the buyout was opposed.
		/// </summary>
		private void ShowBuyoutOpposeAlertLog(BuildingModel model, BuildingModel.BuyoutEventArgs param) {

			if(param.buyoutUser.IsSameUser(facade.currentUser)) {
				AlertLog.Instance.AddMessage(string.Format(GameString.GetString(Message.Common_msg.BUYOUT_OPPOSED_LOG), model.def.name));
			}
		}

		/// <summary>
		/// Only the buyer is told that the buyout was cancelled.
		/// </summary>
		private void ShowBuyoutCancelAlertLog(BuildingModel model, BuildingModel.BuyoutEventArgs param) {
			
			if(param.buyoutUser.IsSameUser(facade.currentUser)) {
				AlertLog.Instance.AddMessage(string.Format(GameString.GetString(Message.Common_msg.BUYOUT_CANCEL_LOG), model.def.name));
			}
		}

		protected override void OnReleaseImpl()
		{
			m_BuyoutBarInstance.SafeSetActive( false );
			currentStatus = Status.NORMAL;
		}
	}
}
