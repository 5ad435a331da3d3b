/*
 * Drives a countdown bar for buildings that have an auto-collect ability. Initialize, OnEnable and
 * building update events all call TryStart. TryStart restarts the Process coroutine when the model
 * is an available BuildingModel with an AutoCollectOtherBuildingAbilityModel, and hides the bar
 * otherwise. Process refreshes the bar every frame from the ability's start and completion times,
 * then hides it once the completion time has passed.
 */
namespace President.Grid
{
    using System;
    using TimeProvider = President.TimeProvider;
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;
    using Models;
    using UnityEngine;
    using President.App;

    public class AutoCollectController : BuildingHandler
    {
        PrefabHolder<BuildingBar> m_buildingBarInstance;

        private Vector3 robotPos = new Vector3(4, 145, 500);

        const string effectName = "FX/SkillFX_FuRobotShopA_001_00_u_n";

        void Awake()
        {
            // Each bar the holder provides is typed as auto-collect and has its progress inverted.
            // An effect loaded from resources is also parented to the same balloon root at
            // robotPos.
            m_buildingBarInstance = new PrefabHolder<BuildingBar>(parameters.buildingBarController.buildingBar, (instance) =>
            {
                instance.transform.parent = building.balloonRoot;
                instance.transform.localPosition = new Vector3(0, 50, -1000f);

                instance.type = BuildingBar.ProgresType.AUTO_COLLECT;
                instance.Progress.inverse = true;
                instance.Reset();

                var fx = (GameObject) Instantiate(Resources.Load(effectName));
                fx.transform.parent = instance.transform.parent;
                fx.transform.localPosition = robotPos;
            });
        }

        public override void Initialize(IBuildingModel model)
        {
            TryStart();
        }

        void TryStart()
        {
            if(building.model is BuildingModel)
            {
                var model = ((BuildingModel)building.model);
                var auto = model.abilities.OfType<AutoCollectOtherBuildingAbilityModel>().FirstOrDefault();

                if(auto != null && model.available)
                {
                    // Stopping first keeps repeated TryStart calls from running two Process loops
                    // at once. Note that this also stops any other coroutine on this component.
                    StopAllCoroutines();
                    StartCoroutine(Process(auto));
                }
                else
                {
                    m_buildingBarInstance.SetActive(false);
                }
            }
            else
            {
                m_buildingBarInstance.SetActive(false);
            }
        }

        void OnEnable()
        {
            TryStart();
        }


        IEnumerator Process(Models.AutoCollectOtherBuildingAbilityModel model)
        {
            m_buildingBarInstance.SetActive(true);

            var bar = m_buildingBarInstance.instance;
            bar.ProgressBar.gameObject.SetActiveWeak(true);

            // With startedAt at t and completedAt at t+60s, a frame at t+15s sets Total to 60 and
            // Current to 15. The loop ends on the first frame after completedAt, and yield return
            // 0 waits one frame per pass.
            while(model.completedAt >= TimeProvider.time)
            {
                bar.Progress.Total = (model.completedAt - model.startedAt).TotalSeconds;
                bar.Progress.Current = (TimeProvider.time - model.startedAt).TotalSeconds;
                bar.Progress.UpdateProgress();

                yield return 0;
            }

            bar.ProgressBar.gameObject.SetActiveWeak(false);//プログレスバー消し忘れてるっぽい？結局見えないので
            m_buildingBarInstance.SetActive(false);

        }

        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            TryStart();
        }

        protected override void OnReleaseImpl()
        {
            m_buildingBarInstance.SafeSetActive(false);
        }
    }
}
