/*
 * Shows a build progress bar over the player's unfinished buildings, and separately a promotion
 * progress bar. Initialize and the buyout and owner-change events call TryStart, which runs
 * Process. Process fills the bar each frame until the building is completable, then emits
 * COMPLETABLE and either switches the bar to its complete state or hides the progress. The bar's
 * complete button calls __Complete by name; that method completes the building, fires the
 * completion effect and hides the bar. A boolean trigger ties the complete icon to ownership,
 * targeting and completability, and is re-evaluated after every building event.
 */
using System;
using System.Collections;
using UnityEngine;
using President.Models;

namespace President.Grid
{
    public class BuildingBarController : BuildingHandler
    {
        [System.Serializable]
        public class Params
        {
            [SerializeField] public BuildingBar   buildingBar;
        }

        private BooleanTrigger m_buttonTrigger;

        private PrefabHolder<BuildingBar> m_buildingBarInstance;

        private void Awake()
        {
            m_buildingBarInstance = new PrefabHolder<BuildingBar>(
                parameters.buildingBarController.buildingBar,
                instance =>
                {
                    instance.transform.parent         = building.balloonRoot;
                    instance.transform.localPosition  = new Vector3(0, 0, -100);
                    // The button reaches this handler through the method name string, so renaming
                    // __Complete must be matched here.
                    instance.CompleteButton.Receiver  = gameObject;
                    instance.CompleteButton.Method    = "__Complete";
                    instance.type                     = BuildingBar.ProgresType.BUILD;
                    instance.Reset();
                }
            );
        }

        public override void Initialize(IBuildingModel model)
        {
            // The trigger starts at false and calls ToggleButton to show or hide the complete
            // icon.
            m_buttonTrigger = new BooleanTrigger(ToggleButton, false);
            TryStart();
        }

        private void TryStart()
        {
            if (!isMine) return;

            var buildingModel = building.model as BuildingModel;

            if (buildingModel == null)
                return;

            if (buildingModel.completed || buildingModel.completeAutomatically) return;

            // Stopping first lets a buyout or owner change restart the bar without a second loop
            // running beside the first.
            StopAllCoroutines();

            StartCoroutine(Process(buildingModel));
        }
        
        private IEnumerator Process(BuildingModel model)
        {
            TryToggle();

            m_buildingBarInstance.SetActive(true);
            
            var bar = m_buildingBarInstance.instance;

            bar.ProgressBar.gameObject.SetActiveWeak(true);
            bar.CompleteIcon.SetActiveWeak(false);

            while (!model.isCompletable)
            {
                // Total and elapsed time are read every frame, so changes to the needed time show
                // up at once.
                bar.Progress.Total = model.needTime.TotalSeconds;
                bar.Progress.Current = model.timeElapsedForCompletion.TotalSeconds;
                bar.Progress.UpdateProgress();

                yield return 0;
            }
            
            building.buildingModel.Emit(BuildingModel.EventType.COMPLETABLE);

            // Compared against facade.currentUser, while the icon toggle compares against
            // facade.loginUser.
            if (model.user.IsSameUser(facade.currentUser))
            {
                m_buildingBarInstance.instance.Complete();
                // Completing while this building is selected also drops the selection.
                if (SingletonBehaviour<GridInput>.Instance.selectedBuilding == building)
                {
                    SingletonBehaviour<GridInput>.Instance.UnselectBuilding();
                }
            }
            else
            {
                bar.ProgressBar.gameObject.SetActiveWeak(false);
                bar.CompleteIcon.SetActiveWeak(false);
            }
        }

        private void TryToggle()
        {
            var model = building.model as BuildingModel;

            if (model == null)
                return;

            m_buttonTrigger.Set(model.user.IsSameUser(facade.loginUser) &&
                               !model.IsTargeting() &&
                                model.isCompletable);
        }

        private void ToggleButton(bool active)
        {
            if(m_buildingBarInstance.instance)
            {
                m_buildingBarInstance.instance.CompleteIcon.SetActive(active);
            }
        }

        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            // Completion or leaving stops both the build and promotion loops and hides the bar.
            // TryToggle still runs for every event type afterwards.
            if (evt.type == BuildingModel.EventType.COMPLETED ||
                evt.type == BuildingModel.EventType.LEFT)
            {
                StopAllCoroutines();

                if(m_buildingBarInstance != null)
                {
                    m_buildingBarInstance.SetActive(false);    
                }
            }
            else if(evt.type == BuildingModel.EventType.BUYOUTCOMPLETED || evt.type == BuildingModel.EventType.CHANGE_OWNER)
            {
                TryStart();
            }

            TryToggle();
        }

        private void __Complete()
        {
            // Does nothing unless the building is completable. The completion effect comes from a
            // CompleteEffectController on the same GameObject.
            if (building.isCompletable)
            {
                building.Complete();
                GetComponent<CompleteEffectController>().ShotComplete();

                m_buildingBarInstance.SetActive(false);
            }
        }

        public void ShowAsPromote()
        {
            // A promotion that is already completable gets no bar. Otherwise any running build
            // loop is replaced by the promotion loop.
            if (!building.buildingModel.isPromotionCompletable)
            {
                StopAllCoroutines();
                StartCoroutine(ProcessPromote());
            }
        }

        private IEnumerator ProcessPromote()
        {
            m_buildingBarInstance.SetActive(true);

            var bar = m_buildingBarInstance.instance;

            bar.ProgressBar.gameObject.SetActiveWeak(true);
            bar.CompleteIcon.SetActiveWeak(false);

            var model = building.buildingModel;

            while (model.toBePromoted)
            {
                // The needed time is recomputed from the model each frame through the promotion's
                // GetNeedTime.
                bar.Progress.Total   = model.promotion.GetNeedTime(model).TotalSeconds;
                bar.Progress.Current = model.promotion.elapsedTime.TotalSeconds;
                bar.Progress.UpdateProgress();

                yield return 0;
            }

            Hide();
        }

        public void Hide()
        {
            StopAllCoroutines();
            if (m_buildingBarInstance.isActive)
            {
                var bar = m_buildingBarInstance.instance;
                bar.ProgressBar.gameObject.SetActiveWeak(false);
                m_buildingBarInstance.SetActive(false);
            }
        }

        protected override void OnReleaseImpl()
        {
            m_buildingBarInstance.SafeSetActive(false);
        }
    }
}
