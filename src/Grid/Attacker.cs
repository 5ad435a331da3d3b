/*
 * Unity component that shows one AttackerModel on the grid. Initialize subscribes to the model's
 * events and loads the character prefab asynchronously, then parents the instance under this
 * object. Model events drive a set of state components through TryEnter, and also update the HP
 * bar, the damage effect and the attack sounds. An animation asked for before the prefab arrives
 * is remembered and played once it is attached. Remove unsubscribes and enters the finish state;
 * Destroy disposes the asset request and destroys the GameObject.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using President.Attackers;

namespace President.Grid
{
    public partial class Attacker : MonoBehaviour
    {
        private static readonly Logger Logger = new Logger("attacker");

        [SerializeField]
        public HitPointBar m_hpBar;

        /// <summary>
        /// Null until the prefab has loaded; animator, rotation and ShowDamageEffect all check this
        /// first.
        /// </summary>
        public GameObject m_modelObject { get; private set; }

        /// <summary>
        /// Only the most recent animation asked for before loading is kept; InitAttackerModel plays
        /// it.
        /// </summary>
        private string m_scheduledAnimation;
        private AssetRequester m_assetRequester;

        private AttackerModel m_model;

        //ダメージ表示する予定のオブジェクト
        private GameObject m_damageEffect;

        // state
        [SerializeField] AttackerState[] states;

        private float m_rotation;

        public Animator animator
        {
            get
            {
                // Looked up on every access; returns null while the model object is absent.
                if (m_modelObject != null) return m_modelObject.GetComponent<Animator>();
                else return null;
            }
        }

        private AssetRequester assetRequester
        {
            get{ return m_assetRequester; }
            // Disposing the old requester before replacing it leaves at most one live load per
            // component.
            set{
                if(m_assetRequester != null) m_assetRequester.Dispose();

                m_assetRequester = value;
            }
        }

        public AttackerModel model
        {
            get{ return m_model; }
        }

        public AttackerDef def
        {
            get{ return m_model.def; }
        }

        public AttackerLevelDef levelDef
        {
            get{ return m_model.levelDef; }
        }

        public Def<ItemDef>.Ref itemDef
        {
            get {
                // Only pseudo models carry an item; every other model gives null.
                var pseudo = model as PseudoAttackerModel;
                return pseudo == null ? null : pseudo.item.Reference;
            }
        } 

        public GameObject damageEffect{
            get{ return m_damageEffect; }
        }

        public float rotation
        {
            get { return m_rotation; }

            // Resets the model's local rotation, tilts it -30 degrees about X, then turns it 45 +
            // value degrees about its own tilted up axis. For example, 90 gives a 135-degree turn.
            // The value is stored even before the model exists but is applied only when it exists.
            set {
                m_rotation = value;
                if(m_modelObject) {
                    m_modelObject.transform.localRotation = Quaternion.identity;
                    m_modelObject.transform.Rotate(-30f, 0f, 0f);
                    m_modelObject.transform.Rotate(0f, 45f + value, 0f);
                }
            }
        }

        public Vector2 currentGridPos
        {
            get{
                return model.gridPos;
            }
            set
            {
                model.gridPos = value;
            }
        }

        public AttackerAbility ability
        {
            get { return levelDef.ability; }
        }

        public BuildingModel targetBuilding
        {
            get{
                // Computed on each access from the current session's buildings, so it follows
                // target changes without caching.
                return m_model.GetTargetBuilding(Session.current.buildings);
            }
        }

        public Vector2 targetGridPos
        {
            get{
                return m_model.GetTargetGridPos(Session.current);
            }
        }

        /// <summary>
        /// Disables every state up front so none runs until one is entered; null slots are skipped.
        /// </summary>
        void Awake()
        {
            for(int i = 0; i < states.Length; i++) {
                if(states[i] != null) states[i].enabled = false;
            }
        }


        /// <summary>
        /// Subscribes before loading, so events raised during the load still reach HandleEvent.
        /// onComplete receives false when the bundle gives no asset, and true after the instance is
        /// created and attached.
        /// </summary>
        public void Initialize(AttackerModel attacker, UserModel user, Action<bool> onComplete)
        {
            m_model = attacker;
            m_model.OnEvent += HandleEvent;

            var location = AssetLocation.PrefabBundle("MapCharacter", def.GetFilePath(user), LoadingPriority.HIGH);
            // The request itself runs at HIGHEST priority even though the location is built with
            // HIGH.
            assetRequester = new AssetRequester(LoadingPriority.HIGHEST);
            assetRequester.OnUpdateHolder += (AssetHolder holder) => {
                if(holder.asset == null) {
                    Logger.Error("AssetBundle is not found");
                    onComplete.SafeInvoke(false);
                    return;
                }

                var chara = (GameObject)Instantiate(holder.asset);
                transform.position = new Vector3(-10000, 0, 0);
                InitAttackerModel(chara);
                onComplete.SafeInvoke(true);
            };

            assetRequester.asset = location;
        }

        /// <summary>
        /// Unsubscribes from the previous model first, so events from both models cannot drive this
        /// component at once.
        /// </summary>
        public void UpdateModel(AttackerModel attacker)
        {
            if(m_model != null) {
                m_model.OnEvent -= HandleEvent;
            }

            m_model = attacker;
            m_model.OnEvent += HandleEvent;
        }


        /// <summary>
        /// Resets this object's scale, parents the instance at the local origin, scales it by
        /// def.scale and turns it 180 degrees about Y. A scheduled animation starts immediately
        /// with Play rather than crossfading.
        /// </summary>
        void InitAttackerModel(GameObject chara)
        {
            transform.localScale = Vector3.one;
            
            m_modelObject = chara;
            m_modelObject.transform.parent = transform;
            m_modelObject.transform.localPosition = Vector3.zero;
            m_modelObject.transform.localScale = Vector3.one * def.scale;
            m_modelObject.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);

            if(!string.IsNullOrEmpty(m_scheduledAnimation))
                animator.Play(m_scheduledAnimation);

            Singleton<AttackerController>.I.SetAttackerMaterial(m_modelObject);
        }

        public void Appear()
        {
            TryEnter<AttackerAppear>();
        }

        public void Hold(Vector2 pos)
        {
            currentGridPos = pos;
            TryEnter<AttackerHold>();
        }

        /// <summary>
        /// Color depends on whether the model is a defender; current and total hit points come from
        /// the model and its level def.
        /// </summary>
        void UpdateHpBar()
        {
            m_hpBar.Color     = m_model.IsDefender 
                                ? new Color(240, 181, 0)
                                : new Color(0,   166, 255);
            m_hpBar.Current =  m_model.hp;
            m_hpBar.Total   =  m_model.levelDef.hp;
            m_hpBar.UpdateProgress();
        }

        /// <summary>
        /// Finds the child named by attackDamageObjectName once and caches it, then shows it for 2
        /// seconds. If no such child exists, nothing is shown and the lookup is tried again on the
        /// next hit.
        /// </summary>
        void ShowDamageEffect()
        {
            // Damage can come before the model has loaded: there is nothing to show it on yet.
            if (m_damageEffect == null && m_modelObject != null)
            {
                var strDamageEffectObjectName = m_model.def.attackDamageObjectName;
                var damageEffectTransform = m_modelObject.transform.Find(strDamageEffectObjectName);
                m_damageEffect = damageEffectTransform != null ? damageEffectTransform.gameObject : null;
            }

            if (m_damageEffect != null)
            {
                m_damageEffect.SetActive(true);
                this.InvokeAfterSeconds(2, () => m_damageEffect.SetActive(false));
            }
        }

        public void Remove()
        {
            // Unsubscribing first stops later model events from entering other states while the
            // finish state runs with the model's delay.
            m_model.OnEvent -= HandleEvent;
            TryEnter<AttackerFinish>(s => s.SetDelay(model.delay));
        }
        
        /// <summary>
        /// Disposes any pending asset request, then destroys the GameObject either now or after 1.5
        /// seconds.
        /// </summary>
        public void Destroy(bool immediate = false)
        {
            if(m_assetRequester != null) {
                m_assetRequester.Dispose();
            }
            
            if(immediate) {
                UnityEngine.Object.Destroy(gameObject);
            } else {
                Destroy(gameObject, 1.5f);
            }
        }

        public void PlayAttackEffect(bool critical, IEnumerable<BuildingModel> buildings = null)
        {
            // The critical sound is used only for critical hits that define one; the sound is
            // skipped while it is already playing, so repeated hits do not stack it.
            string sound = critical && def.criticalAttackSoundFile != null ? def.criticalAttackSoundFile : def.attackSoundFile;
            if(!SoundManager.I.CheckPlay(sound))
                SoundManager.I.PlaySE(sound, -1f, 0, false);
            
            // Per-building effects are shown only when buildings are passed; ATTACK_DEFENDER
            // passes none.
            if(buildings != null)
            {
                foreach(var building in buildings)
                {
                    ability.ShowAttackEffect(building);
                }
            }
        }

        public void Animate(string anim)
        {
            // Cross-fades with a normalized transition of 0.5 once loaded; before that, the name
            // is stored for InitAttackerModel.
            if(animator) {
                animator.CrossFade(anim, 0.5f);
            } else {
                m_scheduledAnimation = anim;
            }
        }

        void HandleEvent(AttackerModel.Event evt)
        {
            // Each event type maps to one state or effect. For ATTACK events, evt.args becomes
            // null unless it is a sequence of BuildingModel. Types not listed are ignored.
            switch(evt.type) {
                case AttackerModel.EventType.DELETE:
                    Remove();
                    break;
                case AttackerModel.EventType.CHANGE_TARGET:
                    TryEnter<AttackerIdle>();
                    break;
                case AttackerModel.EventType.CHANGE_TARGET_DEFENDER:
                    TryEnter<AttackerMoveToDefender>();
                    break;
                case AttackerModel.EventType.CHANGE_PATH:
                    TryEnter<AttackerMove>();
                    break;
                case AttackerModel.EventType.REACH_TARGET:
                    TryEnter<AttackerAttack>();
                    break;
                case AttackerModel.EventType.ATTACK_DEFENDER:
                    TryEnter<AttackerAttack>();
                    PlayAttackEffect(false);
                    break;
                case AttackerModel.EventType.ATTACK:
                    PlayAttackEffect(false, evt.args as IEnumerable<BuildingModel>);
                    break;
                case AttackerModel.EventType.ATTACK_CRITICAL:
                    PlayAttackEffect(true, evt.args as IEnumerable<BuildingModel>);
                    break;
                case AttackerModel.EventType.DAMAGE:
                    UpdateHpBar();
                    ShowDamageEffect();
                    break;
                    
            }
        }
    }
}
