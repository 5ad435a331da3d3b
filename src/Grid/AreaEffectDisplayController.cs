/*
 * Shows and hides an area-effect popup for one building through a PrefabHolder whose setup
 * callback places each instance under the building's balloon root. Show activates the holder and
 * then passes the effect types, values and item to the popup; Dismiss and release only deactivate
 * it.
 */
namespace President.Grid
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class AreaEffectDisplayController : BuildingHandler
    {
        [Serializable]
        public class Params
        {
            [SerializeField]
            public AreaEffectDisplay areaEffectDisplay;
        }

        PrefabHolder<AreaEffectDisplay> m_areaEffectDisplayInstance;

        protected void Awake()
        {
            // The setup callback puts the popup at a fixed local offset under the balloon root.
            m_areaEffectDisplayInstance = new PrefabHolder<AreaEffectDisplay>(parameters.areaEffectDisplayController.areaEffectDisplay, (instance) =>
            {
                instance.transform.Setup(building.balloonRoot, new Vector3(0.0f, 50.0f, -300f));
            });
        }

        public void Show(List<AreaEffectDisplay.Type> type, List<int> val, President.Models.Defs.ItemDef item)
        {
            // Activation comes before instance is read, so the forwarded Show call reaches the
            // displayed popup.
            m_areaEffectDisplayInstance.SetActive(true);
            m_areaEffectDisplayInstance.instance.Show(type, val, item);
        }

        public void Dismiss()
        {
            m_areaEffectDisplayInstance.SetActive(false);
        }

        protected override void OnReleaseImpl()
        {
            m_areaEffectDisplayInstance.SafeSetActive(false);
        }
    }
}
