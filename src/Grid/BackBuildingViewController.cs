/*
 * Fades or hides a building depending on the state of BackBuildingViewManager. The building
 * registers with the manager while its hook reports it visible. Apply asks GetColor for a target
 * colour and pushes it through UpdateColor, marking the building collision-ignored when the colour
 * is translucent or alpha is forced. Toggle then switches between normal rendering and a hidden
 * state. In the hidden state the building's renderers are disabled, a coloured ground footprint is
 * shown, the promotion area effect is turned off and the balloon is locked. OnReleaseImpl undoes
 * all of this so the component can be initialized again.
 */
namespace President.Grid
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Models;
    using Models.Defs;
    using UnityEngine;
    using President.Tweening;

    public class BackBuildingViewController : BuildingHandler, ICollisionIgnorer, IColorProvider
    {
        public const string protectTag = "ProtectFromBackbuildingView";

        ColorContainer IColorProvider.color { get { return m_color; } }
        ColorContainer m_color = new ColorContainer();

        bool m_registered;

        /// <summary>
        /// The value is recomputed whenever a colour is applied. It is true when the target alpha
        /// is below 1 or isForcedAlpha is set.
        /// </summary>
        bool ICollisionIgnorer.shouldIgnore { get { return m_shouldIgnore; } }
        bool m_shouldIgnore;

        /// <summary>
        /// alpha holds the last applied colour alpha. Update copies it to alphaOld every frame, so
        /// UpdateAnimations can tell when it changed.
        /// </summary>
        float alpha = 1f;
        float alphaOld = 1f;

        public bool isForcedAlpha;

        /// <summary>
        /// The footprint is recoloured only if it exists and is active; in every case the value is
        /// stored.
        /// </summary>
        public Color groundColor { get { return m_groundColor; } set { if(m_ground != null && m_ground.isActive) { m_ground.instance.color = value; } m_groundColor = value; } }
        Color m_groundColor = Color.white;

        /// <summary>
        /// Setting the foreground colour reapplies the whole colour state at once.
        /// </summary>
        public Color forgroundColor { set { m_forgroundColor = value; Apply(); } }
        Color m_forgroundColor = Color.white;

        PrefabHolder<FieldRange> m_ground;

        PromotionController promotionController;
        AreaEffectController areaEffectController;

        Animation[] animations;

        void Awake()
        {
            promotionController = GetComponent<PromotionController>();
            areaEffectController = GetComponent<AreaEffectController>();

            animations = GetComponentsInChildren<Animation>();
        }

        bool m_toBeDestroyed;

        /// <summary>
        /// Initialize resets the per-use flags and uses the semi-transparent colour as the
        /// foreground, which GetColor returns for non-road buildings in road-only mode. It
        /// subscribes to hook state changes. The footprint's setup callback initializes it with the
        /// grid facade, the model and this transform, then colours it.
        /// </summary>
        public override void Initialize(IBuildingModel model)
        {
            m_toBeDestroyed = false;
            isForcedAlpha = false;

            m_forgroundColor = facade.buildingParameters.color.SemiTransparentColor;

            building.hook.OnChangeState += HandleChangeVisibility;

            m_ground = new PrefabHolder<FieldRange>(SingletonBehaviour<GridFacade>.Instance.buildingRegionPrefab, (FieldRange instance) =>
            {
                instance.Initialize(SingletonBehaviour<GridFacade>.Instance, model, transform);
                instance.color = m_groundColor = GetGroundColor();
            });
        }

        /// <summary>
        /// color.aはalphaに適用しない。
        /// </summary>
        public Color GetGroundColor()
        {
            // In a multiplayer session with an owner user, the owner's building colour is used;
            // otherwise the reserved colour is used. With isForcedAlpha set, either choice gets
            // alpha 0.
            Color col = Color.white;

            if(Session.current.isMulti && building.buildingModel != null && building.buildingModel.user != null)
            {
                var user = building.SearchOwnerUserModel();

                if(user != null)
                {
                    col = user.buildingColor.color;
                    return new Color(col.r, col.g, col.b, isForcedAlpha ? 0 : col.a);
                }
            }

            col = facade.buildingParameters.color.ReservedColor;
            return new Color(col.r, col.g, col.b, isForcedAlpha ? 0 : col.a);
        }

        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            // Placed roads ignore visibility events, but temporary road buildings still handle
            // them.
            if(!building.isTemporary && building.model.def.isKindOfRoad)
            {
                return;
            }
            if(evt.type == BuildingModel.EventType.VISIBILITY_CHANGED)
            {
                Toggle(!building.buildingModel.visible);
            }
        }

        bool m_curFlag = false;
        /// <summary>
        /// The m_curFlag guard turns repeated calls with the same flag into no-ops. Renderer states
        /// are therefore saved and restored once per transition.
        /// </summary>
        private void Toggle(bool flag)
        {
            if(m_curFlag == flag)
            {
                return;
            }
            m_curFlag = flag;
            m_ground.SetActive(flag);

            if(flag == true)
            {
                m_ground.instance.Show(building.model.GetRotatedShape(), false);
            }

            if(flag == false)
            {
                RestoreRendererStates();
                SetPromotionEffect(true);

                // m_locked pairs balloon Lock and Unlock calls, so each Lock gets exactly one
                // Unlock.
                if(building.balloon != null && m_locked == true)
                {
                    building.balloon.Unlock();
                    m_locked = false;
                }
            }
            else
            {
                RestoreRendererStates();
                // Restoring first empties the saved list, so it only holds renderers disabled by
                // this call.
                SaveAndEraseRenderers();
                SetPromotionEffect(false);

                if(building.balloon != null && m_locked == false)
                {
                    m_locked = true;
                    building.balloon.Lock();
                }
            }
        }

        void SaveAndEraseRenderers()
        {
            // The footprint renderer, renderers tagged protectTag and already disabled renderers
            // are skipped. Every saved entry therefore records true, and restoring re-enables
            // exactly what was turned off here.
            var groundRenderer = m_ground.instance != null ? m_ground.instance.Range.renderer : null;

            foreach(var r in GetComponentsInChildren<Renderer>())
            {
                if(r == groundRenderer) continue;
                if(r.tag == protectTag) continue;
                if(r.enabled == false) continue;

                m_renderers.Add(CTuple.Create(r.enabled, r));
                r.enabled = false;
            }
        }

        void RestoreRendererStates()
        {
            // Clear runs the callback on each entry before emptying the list. The Unity bool check
            // skips renderers that were destroyed in the meantime.
            m_renderers.Clear(x =>
            {
                if(x.second)
                {
                    x.second.enabled = x.first;
                }
            });
        }

        void AnimateColor(Color color)
        {
            Color from = m_color.mulColor;
            Color to = color;

            if(m_lastTweener != null)
            {
                m_lastTweener.Stop();
            }

            if(from != to)
            {
                // The tween runs from the current multiply colour to the target over 0.2s with
                // easeOutExpo. It updates every third frame, and each frame ends in Toggle through
                // ApplyAnimatedColor.
                m_lastTweener = this.Tween01(0.2f, (x) => ApplyAnimatedColor(x, from, to), Tweening.Methods.easeOutExpo)
                                                .FrameSkip(3)
                                                .Delay(UnityEngine.Random.Range(0f, 0.2f)); // 演出が一斉に始まると重いので
            }

            m_shouldIgnore = to.a < 1f || isForcedAlpha;
        }

        TweeningContext<float> m_lastTweener;

        void ApplyAnimatedColor(float f, Color from, Color to)
        {
            Color color = Color.Lerp(from, to, f);

            UpdateColor(color, 0f, 0f);
            alpha = color.a;

            Toggle(m_shouldIgnore);
        }

        bool m_locked = false;

        public void Apply()
        {
            // After OnDestroy or a release, Apply does nothing until Initialize clears the flag
            // again.
            if(m_toBeDestroyed) return;

            // Unity's overloaded equality makes this check false for a destroyed component.
            if(this != null)
            {
                var tup = GetColor();

                UpdateColor(tup.first, 0f, tup.second);
                alpha = tup.first.a;

                m_shouldIgnore = tup.first.a < 1f || isForcedAlpha;

                Toggle(m_shouldIgnore);
            }
        }

        /// <summary>
        /// The area effect is switched only when the promotion controller is in EffectState and an
        /// AreaEffectController exists; otherwise nothing changes.
        /// </summary>
        void SetPromotionEffect(bool enable)
        {
            if(promotionController == null)
            {
                return;
            }

            if(!(promotionController.currentState is PromotionControllerStates.EffectState))
            {
                return;
            }

            if(areaEffectController == null)
            {
                return;
            }

            areaEffectController.enableEffect = enable;
        }

        void Update()
        {
            UpdateAnimations();

            alphaOld = alpha;
        }

        void UpdateAnimations()
        {
            // Animations restart only in a frame where alpha changed and is above 0. A fade back
            // from 0 replays them; fading to 0 does not.
            if(alphaOld == alpha) return;
            if(alpha <= 0f) return;
            if(animations == null) return;
            if(animations.Length == 0) return;

            foreach(var animation in animations)
            {
                animation.Play();
            }
        }


        readonly List<CTuple<bool, Renderer>> m_renderers = new List<CTuple<bool, Renderer>>();

        /// <summary>
        /// Returns the colour and the float passed to UpdateColor, checked in this order. An
        /// invalidated handler gets white. In a rival city, a non-road building not attackable by
        /// the selected attacker gets black at 0.7 alpha with 1. In road-only mode, roads get white
        /// and other buildings the foreground colour. While the manager is active, the result is
        /// white or fully transparent depending on IsVisibleViewMode. In every other case it is
        /// white.
        /// </summary>
        STuple<Color, float> GetColor()
        {
            if(invalidated == true)
            {
                return STuple.Create(Color.white, 0f);
            }

            if(Session.current.isRivalCity)
            {
                var attacker = GameUI.Instance.AttackerSelector.GetLastSelectedAttacker();

                if(attacker != null)
                {
                    var isAttackable =
                           attacker.Value.attacker.attackableBuildingTypes.FirstOrDefault() == building.buildingModel.GetAttackableType();

                    if(!isAttackable && !building.model.def.isKindOfRoad)
                    {
                        return STuple.Create(new Color(0f, 0f, 0f, 0.7f), 1.0f);
                    }
                }
            }

            if(SingletonBehaviour<BackBuildingViewManager>.Instance.hideWithoutRoad) // 観光案内所外し中
            {
                if(building.model.def.isKindOfRoad)
                {
                    return STuple.Create(Color.white, 0f);
                }
                return STuple.Create(m_forgroundColor, 0f);
            }

            if(SingletonBehaviour<BackBuildingViewManager>.Instance.isActive)
            {
                if(IsVisibleViewMode())
                {
                    return STuple.Create(Color.white, 0f);
                }
                else
                {
                    return STuple.Create(new Color(1f, 1f, 1f, 0), 0f);
                }
            }
            else
            {
                return STuple.Create(Color.white, 0f);
            }
        }

        public bool IsVisibleViewMode()
        {
            Vector3 gridPos = SingletonBehaviour<BackBuildingViewManager>.Instance.centerGridPos;
            // The front position is shifted by (-0.5, 0.5). A front at (3, 2) becomes (2.5, 2.5),
            // and a centre at (2, 3) passes because 2 <= 2.5 and 3 >= 2.5. Roads always pass,
            // since && binds before ||.
            Vector2 forePos = building.model.GetForeFrontPos() + new Vector2(-0.5f, 0.5f);
            return gridPos.x <= forePos.x && gridPos.y >= forePos.y || building.model.def.isKindOfRoad;
        }

        private void HandleChangeVisibility()
        {
            // m_registered makes Manage and Unmanage run once per visibility transition.
            // Exceptions are logged here instead of leaving the hook callback.
            try
            {
                if(!building) return; // コールバックのタイミング上、destroy済みのものが飛んでくる可能性がありますので
                if(!building.hook) return;

                if(!m_registered && building.hook.visible)
                {
                    SingletonBehaviour<BackBuildingViewManager>.Instance.Manage(this);
                    m_registered = true;
                }
                else if(m_registered && !building.hook.visible)
                {
                    SingletonBehaviour<BackBuildingViewManager>.Instance.Unmanage(this);
                    m_registered = false;
                }
            }
            catch(Exception ex)
            {
                ExceptionDebugger.DetectUnsupportedException(ex);
                logger.Error("error: {0}", ex);
            }
        }

        protected void OnDestroy()
        {
            // The unsubscribe and Unmanage happen only when registered and while the manager
            // instance still exists. The footprint is hidden in every case where it was created.
            m_toBeDestroyed = true;

            if(m_registered && SingletonBehaviour<BackBuildingViewManager>.Instance)
            {
                building.hook.OnChangeState -= HandleChangeVisibility;
                SingletonBehaviour<BackBuildingViewManager>.Instance.Unmanage(this);
            }

            if(m_ground != null)
            {
                m_ground.SetActive(false);
            }
        }

        /// <summary>
        /// Animations are stopped and colours and flags reset. Toggle(false) then restores
        /// renderers and unlocks the balloon before OnDestroy runs. m_registered is cleared
        /// afterwards because OnDestroy does not clear it.
        /// </summary>
        protected override void OnReleaseImpl()
        {
            foreach(var animation in animations)
            {
                animation.Stop();
            }
            m_groundColor = Color.white;
            m_forgroundColor = Color.white;
            m_color.Reset();
            isForcedAlpha = false;
            alpha = 1f;
            alphaOld = 1f;
            Toggle(false);
            OnDestroy();
            m_registered = false;
            m_shouldIgnore = false;
        }
    }
}
