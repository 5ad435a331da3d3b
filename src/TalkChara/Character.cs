/*
 * A talk character that adds itself to TalkCharaManager on Awake and removes itself on OnDestroy;
 * the manager reads the stored position, scale and direction each LateUpdate to place it, so the
 * setters here only store values. Load instantiates a prefab from Resources. PlayVoice starts a
 * sound effect and blends in a speaking animation layer when the Animator has one. It then runs a
 * coroutine that polls playback and puts the Animator back into idling near the end of the sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace President.TalkChara {
    public class Character : MonoBehaviour {
        [SerializeField]
        private Animator m_motionAnimator;
        [SerializeField]
        private Transform m_directionTransform;
        [SerializeField]
        private Vector3 m_angleOnLeft;
        [SerializeField]
        private Vector3 m_angleOnRight;

        public Vector2 position { get; private set; }
        public float scale { get; private set; }
        public bool isRight { get; private set; }
        public Animator motionAnimator { get { return m_motionAnimator; } }
        SEHandle m_voice;

        /// <summary>
        /// When false, TalkCharaManager skips this character and leaves its transform to other
        /// code.
        /// </summary>
        bool isManagedPosition = true;
        public bool IsManagedPosition
        {
            get { return isManagedPosition; }
            set { isManagedPosition = value; }

        }

        void Awake() {
            SingletonBehaviour<TalkCharaManager>.Instance.Add(this);

            // Defaults to full size; the manager multiplies Vector3.one by this value.
            scale = 1;
        }

        public void SetScale(float scale) {
            this.scale = scale;
        }

        public void SetPosition(Vector2 pos) {
            position = pos;
        }

        public void SetDirection(bool isRight) {
            this.isRight = isRight;
        }

        /// <summary>
        /// The manager calls this each LateUpdate after positioning, so a SetDirection change shows
        /// on the next frame.
        /// </summary>
        public void ApplyDirection() {
            if (isRight) {
                m_directionTransform.transform.localRotation = Quaternion.Euler(m_angleOnRight);
            } else {
                m_directionTransform.transform.localRotation = Quaternion.Euler(m_angleOnLeft);
            }
        }

        void OnDestroy() {
            SingletonBehaviour<TalkCharaManager>.Instance.Remove(this);
        }

        static public Character Load(string name) {
            // Returns null when no prefab with a Character component exists at that Resources
            // path.
            var prefab = Resources.Load("TalkCharacters/" + name, typeof(Character)) as Character;
            if (prefab == null) {
                return null;
            }

            return Instantiate(prefab) as Character;
        }

        /// <summary>
        /// Builds a map from layer name to index on every call. Layer names must be distinct,
        /// because Dictionary.Add throws on a repeated key. Returns null when no layer has the
        /// given name.
        /// </summary>
        public int? GetAnimationLayerIndex(string name) {
            var layers = new Dictionary<string, int>();
            for (var i = 0; i < motionAnimator.layerCount; i++) {
                layers.Add(motionAnimator.GetLayerName(i), i);
            }

            if (layers.ContainsKey(name)) {
                return layers[name];
            }
            return null;
        }

        public void PlayVoice(string key) {
            var layer = GetAnimationLayerIndex("Speak");
            if (layer.HasValue) {
                motionAnimator.SetLayerWeight(layer.Value, 0.8f);
                // Random.Range with ints excludes the upper bound, so the crossfade target is
                // EX_Speak001 or EX_Speak002.
                motionAnimator.CrossFade("EX_Speak00" + UnityEngine.Random.Range(1, 3), 0.2f);
            }
            m_voice = new SEHandle(Singleton<SoundManager>.Instance.PlaySE(key, 0.6f));

            StartCoroutine(SetEndSpeak(m_voice));
        }

        /// <summary>
        /// Polls once per frame and stops when the handle is null, when the sound is no longer
        /// found, or when playback passes 90 percent of its length; it then clears m_voice and sets
        /// Idoling.
        /// </summary>
        IEnumerator SetEndSpeak(SEHandle seHandle) {
            while (true) {
                if (null == seHandle) {
                    break;
                }
                var sound = Singleton<SoundManager>.Instance.GetPlayingSE((int)seHandle);

                if (null != sound && null != sound.Object) {
                    var rate = sound.GetPlayTimeRate();

                    if (rate > 0.9f) {
                        break;
                    } else {
                        yield return null;
                    }
                } else {
                    break;
                }
            }

            m_voice = null;
            motionAnimator.SetBool("Idoling", true);
        }
    }
}
