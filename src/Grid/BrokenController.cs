/*
 * Shows a recovery progress bar over a building whose model carries a broken-building ability. The
 * bar fills from the ability's start time toward its completion time and disappears once that time
 * has passed. Initialize, OnEnable and the BROKEN building event all go through TryStart, which
 * restarts the one Process coroutine. Because of that restart, the bar loop never runs twice at
 * once. The bar comes from a prefab holder created in Awake, and it is hidden when the loop ends
 * or the handler is released.
 */
using President.Models;
using President.Tutorial;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Grid
{
    public class BrokenController : BuildingHandler
    {
        [Serializable]
        public class Params
        {
            [SerializeField] public BuyoutBar buildingBar;
        }

        private PrefabHolder<BuyoutBar> m_buildingBarInstance;

        private void Awake()
        {
            // The setup callback parents each bar instance to the building's balloon root and
            // resets it, so the bar follows the building on screen.
            m_buildingBarInstance = new PrefabHolder<BuyoutBar>(
                parameters.brokenController.buildingBar,
                instance =>
                {
                    instance.transform.parent         = building.balloonRoot;
                    instance.transform.localPosition  = new Vector3(0, 50, -1000);
                    instance.Reset();
                }
            );
        }

        public override void Initialize(IBuildingModel model)
        {
            TryStart();
        }

        private void TryStart()
        {
            var buildingModel = building.model as BuildingModel;

            if (buildingModel == null) return;

            // With several broken abilities, only the first one drives the bar. A
            // non-BuildingModel model, a rival city or a running tutorial shows nothing.
            var brokenAbilityModel = buildingModel.abilities.OfType<BrokenBuildingAbilityModel>().FirstOrDefault();

            if (brokenAbilityModel == null) return;
            if (Session.current.isRivalCity) return;

            if (SingletonBehaviour<TutorialController>.Instance.processing) return;

            StopAllCoroutines();

            StartCoroutine(Process(brokenAbilityModel));
        }

        private void OnEnable()
        {
            TryStart();
        }

        private IEnumerator Process(BrokenBuildingAbilityModel model)
        {
            m_buildingBarInstance.SetActive(true);

            var bar = m_buildingBarInstance.instance;

            bar.ProgressBar.gameObject.SetActiveWeak(true);
            m_buildingBarInstance.instance.type = BuildingBar.ProgresType.RECOVER;

            // Runs once per frame while completion is not yet past. For example, with a start at
            // 100 s and completion at 160 s, at 130 s Total is 60 and Current is 30, so the bar is
            // half filled.
            while (model.completedAt >= TimeProvider.time)
            {
                bar.Progress.Total   = (model.completedAt - model.startedAt).TotalSeconds;
                bar.Progress.Current = (TimeProvider.time - model.startedAt).TotalSeconds;
                bar.Progress.UpdateProgress();

                yield return 0;
            }

            bar.ProgressBar.gameObject.SetActiveWeak(false);
            m_buildingBarInstance.SetActive(false);
        }

        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            if (evt.type == BuildingModel.EventType.BROKEN)
            {
                TryStart();
            }
        }

        protected override void OnReleaseImpl()
        {
            m_buildingBarInstance.SafeSetActive(false);
        }
    }
}
