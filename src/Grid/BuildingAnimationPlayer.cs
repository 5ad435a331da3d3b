/*
 * Plays short building animations that drive a color container and the building sprite's offset,
 * scale and rotation over time. Each named Play method picks one animation asset from the
 * handler's serialized parameters, while Play(string) loads one by name from Resources instead.
 * Every entry point ends in Play(BuildingAnimation), which stops whatever is running and starts a
 * fresh coroutine, so one animation at a time moves the building. The color container is exposed
 * through IColorProvider and reset on release.
 */
using System;
using System.Collections;
using UnityEngine;

namespace President.Grid
{
    public class BuildingAnimationPlayer : BuildingHandler, IColorProvider
    {
        [Serializable]
        public class Params
        {
            [SerializeField] public BuildingAnimation OnSelected;
            [SerializeField] public BuildingAnimation Promotion;
            [SerializeField] public BuildingAnimation CollectItem;
            [SerializeField] public BuildingAnimation StoreItem;

            [SerializeField] public BuildingAnimation LiftUp;
            [SerializeField] public BuildingAnimation Drop;
            [SerializeField] public BuildingAnimation DropImmediate;
            [SerializeField] public BuildingAnimation DropOnStore;
            [SerializeField] public BuildingAnimation DropImmediateOnStore;
            [SerializeField] public BuildingAnimation Buy;
        }

        private ColorContainer m_color = new ColorContainer();
        ColorContainer IColorProvider.color { get { return m_color; } }

        public Coroutine PlayStoreItemAnimation()
        {
            return Play(parameters.buildingAnimationPlayer.StoreItem);
        }

        public Coroutine PlayCollectItemAnimation()
        {
            return Play(parameters.buildingAnimationPlayer.CollectItem);
        }

        public Coroutine PlaySelectAnimation()
        {
            return Play(parameters.buildingAnimationPlayer.OnSelected);
        }

        public Coroutine PlayLiftUpAnimation()
        {
            return Play(parameters.buildingAnimationPlayer.LiftUp);
        }

        public Coroutine PlayDropAnimation()
        {
            return Play(parameters.buildingAnimationPlayer.Drop);
        }

        public Coroutine PlayDropImmediateAnimation()
        {
            return Play(parameters.buildingAnimationPlayer.DropImmediate);
        }

        public Coroutine PlayDropOnStoreAnimation()
        {
            return Play(parameters.buildingAnimationPlayer.DropOnStore);
        }

        public Coroutine PlayDropImmediateOnStoreAnimation()
        {
            return Play(parameters.buildingAnimationPlayer.DropImmediateOnStore);
        }

        public Coroutine PlayBuyAnimation()
        {
            return Play(parameters.buildingAnimationPlayer.Buy);
        }

        public Coroutine Play(string name)
        {
            // Looks under the BuildingAnimations resource folder, so name is a path relative to
            // it. The cast yields null when the loaded asset is not a BuildingAnimation.
            var anim = Resources.Load("BuildingAnimations/" + name, typeof(BuildingAnimation)) as BuildingAnimation;

            return Play(anim);
        }

        public Coroutine Play(BuildingAnimation anim)
        {
            StopAllCoroutines();

            return StartCoroutine(_Play(anim));
        }

        private IEnumerator _Play(BuildingAnimation anim)
        {
            // Uses scaled Time.time, so a changed time scale stretches or shrinks the animation.
            float startAt = Time.time;

            Evaluate(0f, anim);

            while (Time.time - startAt < anim.length)
            {
                Evaluate(Time.time - startAt, anim);
                yield return new WaitForEndOfFrame();
            }

            // Sampling exactly at length after the loop lands the final pose even when the last
            // frame overshot. For example, length 0.5 with frames at 0, 0.2 and 0.45 ends with a
            // sample at 0.5, not at 0.55.
            Evaluate(anim.length, anim);
        }

        private void Evaluate(float time, BuildingAnimation anim)
        {
            m_color.mulColor       = anim.GetColor(time);
            // Only the red channel of the additive color is used, as a single white-add amount.
            m_color.whiteAdd       = anim.GetAddColor(time).r;
            building.sprite.offset = anim.GetPosition(time);
            building.sprite.SetScale(anim.GetScale(time));
            building.sprite.rotation = anim.GetRotation(time);
        }

        protected override void OnReleaseImpl()
        {
            m_color.Reset();
        }
    }
}
