/*
 * Drives attack feedback on a building: a hit-point bar on damage, a burst effect with a sound
 * when broken, and a recovery effect. Initialize builds the hp bar holder. In a rival city it also
 * shows a collectable-item balloon for buildings that generate items. OnUpdateBuilding sends
 * attacker and recovery events to these steps. Release hides both balloons and resets the exposed
 * color container.
 */
using President.Models;
using President.Models.Defs;
using UnityEngine;

namespace President.Grid
{
    public class BuildingAttackEffectController : BuildingHandler, IColorProvider
    {
        [System.Serializable]
        public class Params
        {
            [SerializeField] public GameObject collectableItemBalloon;
            [SerializeField] public HitPointBar   hpBar;
            [SerializeField] public GameObject    recoveryCompleteFxPrefab;
            [SerializeField] public GameObject    brokenFxPrefab;
        }

        private PrefabHolder<HitPointBar> m_hpBarInstance;
        private PrefabHolder<GameObject>  m_collectableItemBalloon;

        private ColorContainer m_color = new ColorContainer();
        ColorContainer IColorProvider.color { get { return m_color; } }

        public override void Initialize(IBuildingModel model)
        {
            m_hpBarInstance = new PrefabHolder<HitPointBar>(parameters.attackEffectController.hpBar, instance =>
            {
                instance.transform.parent = building.balloonRoot;
                instance.transform.localPosition = new Vector3(0, 50, -100);
            });

            // The balloon holder is assigned only for rival-city buildings that generate items;
            // elsewhere it stays unassigned.
            if (Session.current.isRivalCity)
            {
                if (model.HasGenerateItem())
                {
                    m_collectableItemBalloon = new PrefabHolder<GameObject>(parameters.attackEffectController.collectableItemBalloon, instance => {
                        instance.transform.parent = building.balloonRoot;
                        instance.transform.localPosition = new Vector3(0, 0, -100);
                        var iconController = instance.GetComponent<ItemIconController>();
                        // Both animator flags are set on every new balloon instance as it is
                        // created.
                        iconController.anim.SetBool("Collectable", true);
                        iconController.anim.SetBool("EnableIcon", true);

                    });
                    m_collectableItemBalloon.SetActive(true);
                }
            }
        }

        public void Break()
        {
            Singleton<SoundManager>.I.PlaySE("213_e_at_achievement");
            GameObject fx = UnityUtils.Instantiate<GameObject>(parameters.attackEffectController.brokenFxPrefab);

            Transform fxTransform = fx.transform;
            fxTransform.parent                = building.balloonRoot.transform;
            fxTransform.localPosition         = Vector3.zero;
            fxTransform.localRotation         = Quaternion.identity;

            m_hpBarInstance.SafeSetActive(false);
            m_collectableItemBalloon.SafeSetActive(false);
        }

        private void UpdateHpBar()
        {
            m_hpBarInstance.SetActive(true);
            m_hpBarInstance.instance.Color   = Color.green;
            // The fill is current hp over the building parameter's full hp. For example, 30 of 120
            // shows a quarter-filled bar.
            m_hpBarInstance.instance.Current = building.buildingModel.hp;
            m_hpBarInstance.instance.Total   = building.buildingModel.buildingParam.hp;
            m_hpBarInstance.instance.UpdateProgress();
        }

        private void Recovery()
        {
            Vector3 offset = GetOffset(false);
            GameObject fx = UnityUtils.Instantiate<GameObject>(parameters.attackEffectController.recoveryCompleteFxPrefab);
            // This effect is parented to the handler's own transform rather than the balloon root.
            // It sits 100 units back on z, is tilted 270 degrees about x, and is removed after
            // five seconds.
            fx.transform.parent        = transform;
            fx.transform.localPosition = Vector3.back * 100.0f;
            fx.transform.localRotation = Quaternion.Euler(270.0f, 0f, 0f);

            StartCoroutine(_Destroy(fx, 5.0f));
        }

        /// <summary>
        /// Returns the sprite rect's center, raised 75 units when collect is true, at z -100. For
        /// example, a 200 by 100 rect with collect gives (100, 125, -100).
        /// </summary>
        private Vector3 GetOffset(bool collect)
        {
            var rect = building.spriteRect;

            return new Vector3(rect.width / 2, rect.height / 2 + (collect ? 75 : 0), -100);
        }

        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            // The checks are independent ifs, so each event type triggers only its own step.
            if (evt.type == BuildingModel.EventType.ATTACKER_BREAK)
            {
                Break();
            }

            if (evt.type == BuildingModel.EventType.ATTACKER_DAMAGE)
            {
                UpdateHpBar();
            }

            if (evt.type == BuildingModel.EventType.RECOVERY)
            {
                Recovery();
            }
        }

        protected override void OnReleaseImpl()
        {
            m_color.Reset();

            m_hpBarInstance.SafeSetActive(false);
            m_collectableItemBalloon.SafeSetActive(false);
        }
    }
}
