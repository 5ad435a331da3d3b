using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.TalkChara;
using President.Tutorial.Defs;
using President.Tweening;
using President.Views;
using UnityEngine;

namespace President.Tutorial {
    /// <summary>
    /// Runs tutorials: each step of an Instructions asset is executed and then waited for, in
    /// order. Tutorials asked for while one runs wait their turn. The controller also keeps what
    /// the steps put on screen (spotlight, arrows, finger, message, talk characters) and the locks
    /// they take on the UI, the grid, the game features and the action sender.
    /// </summary>
    public class TutorialController : SingletonBehaviour<TutorialController> {
        static readonly Logger logger = new Logger("tutorial");

        // How far, in the talk characters' -1..1 screen units, a character slides in and out.
        const float CharacterSlide = 1.0f;
        const float CharacterSlideDuration = 0.3f;

        [SerializeField]
        Spotlight m_spotlight;
        [SerializeField]
        GameObject m_arrowPrefab;
        [SerializeField]
        GameObject m_finger;
        [SerializeField]
        GameObject m_messageWindow;
        [SerializeField]
        tk2dTextMesh m_messageText;
        [SerializeField]
        GameObject m_messageWindowRight;
        [SerializeField]
        tk2dTextMesh m_messageTextRight;
        [SerializeField]
        float m_charactersPerSecond = 30f;

        /// <summary>
        /// The locks the steps hold; all of them are let go when a tutorial cleans up.
        /// </summary>
        public List<LockerController> lockerControllers = new List<LockerController>();

        /// <summary>
        /// Panel children a step switched off, to be switched on again.
        /// </summary>
        public List<GameObject> activePanelObjects = new List<GameObject>();

        /// <summary>
        /// The voice a step started, for a later step to stop.
        /// </summary>
        public SEHandle seHandle;

        /// <summary>
        /// The scene whose tutorial is running; set and cleared by StartTutorialState.
        /// </summary>
        public SceneDef currentScene { get; set; }

        /// <summary>
        /// Set by a step: that many of the steps after it are passed over.
        /// </summary>
        public int skipInstructions {
            get { return m_skip; }
            set { m_skip = value; }
        }

        public bool processing { get { return m_running; } }

        public Spotlight spotlight {
            get {
                if (m_spotlight == null) {
                    m_spotlight = GetComponentInChildren<Spotlight>();
                }
                return m_spotlight;
            }
        }

        public bool HasEvent { get { return m_events.Count > 0; } }

        // One tutorial asked for, with the callbacks of its caller.
        class Run {
            public IInstructionsProvider provider;
            public Action onStart;
            public Action<bool> onFinish;
        }

        Queue<Run> m_runs = new Queue<Run>();
        // Asked for with ExecuteInstruction while a tutorial runs: they run after its current step.
        Queue<Run> m_inserted = new Queue<Run>();
        // The packs of the tutorials running, the innermost on top.
        Stack<LangPack> m_langPacks = new Stack<LangPack>();
        bool m_running;
        bool m_suspended;
        // Raised by ClearTutorial, so that the loop it stopped does nothing more.
        int m_generation;
        int m_skip;
        Queue<TutorialEventType> m_events = new Queue<TutorialEventType>();
        List<FeatureType> m_lockedFeatures = new List<FeatureType>();
        List<GameObject> m_arrows = new List<GameObject>();
        Dictionary<int, Character> m_characters = new Dictionary<int, Character>();
        // Where each character stands when it is in.
        Dictionary<Character, Vector2> m_characterHomes = new Dictionary<Character, Vector2>();
        Coroutine m_process;
        Coroutine m_typing;
        string m_message = string.Empty;
        tk2dTextMesh m_messageLabel;
        Character m_speaker;

        #region Running

        /// <summary>
        /// Runs the tutorial once those asked for before it are over. onStart is called when it
        /// starts, onFinish when it ends, with true when a step suspended it. Null instructions run
        /// as an empty tutorial.
        /// </summary>
        public void ExecuteTutorial(IInstructionsProvider instructions, Action onStart = null, Action<bool> onFinish = null) {
            m_runs.Enqueue(new Run { provider = instructions, onStart = onStart, onFinish = onFinish });
            if (!m_running) {
                m_running = true;
                m_process = StartCoroutine(Process(m_generation));
            }
        }

        /// <summary>
        /// While a tutorial runs, these steps run inside it, right after its current step; otherwise
        /// they run as a tutorial of their own.
        /// </summary>
        public void ExecuteInstruction(IInstructionsProvider instructions, Action onStart = null, Action<bool> onFinish = null) {
            if (m_running) {
                m_inserted.Enqueue(new Run { provider = instructions, onStart = onStart, onFinish = onFinish });
            } else {
                ExecuteTutorial(instructions, onStart, onFinish);
            }
        }

        /// <summary>
        /// Ends every tutorial at once, running or waiting, without calling their callbacks, and
        /// cleans up what the steps left.
        /// </summary>
        public void ClearTutorial() {
            m_generation++;
            if (m_process != null) {
                StopCoroutine(m_process);
                m_process = null;
            }
            m_runs.Clear();
            m_inserted.Clear();
            m_langPacks.Clear();
            m_running = false;
            m_suspended = false;
            currentScene = null;
            CleanUp();
        }

        public bool IsCurrentScene(SceneDef scene) {
            return scene != null && currentScene != null && currentScene.id == scene.id;
        }

        public void AddEvent(TutorialEventType type) {
            m_events.Enqueue(type);
        }

        /// <summary>
        /// Takes the oldest event a step raised; null when there is none.
        /// </summary>
        public TutorialEventType? GetEvent() {
            if (m_events.Count == 0) {
                return null;
            }
            return m_events.Dequeue();
        }

        IEnumerator Process(int generation) {
            while (m_runs.Count > 0) {
                m_suspended = false;
                var perform = Perform(m_runs.Dequeue(), generation);
                while (perform.MoveNext()) {
                    yield return perform.Current;
                }
                if (generation != m_generation) {
                    yield break;
                }
                // What was asked for inside the tutorial but did not run there (it was suspended,
                // or its steps were over) runs next.
                if (m_inserted.Count > 0) {
                    m_runs = new Queue<Run>(m_inserted.Concat(m_runs));
                    m_inserted.Clear();
                }
            }
            m_running = false;
            m_process = null;
        }

        // Runs one tutorial's steps between its callbacks, holding its locks meanwhile.
        IEnumerator Perform(Run run, int generation) {
            if (run.onStart != null) {
                run.onStart();
            }
            TakeLocks(run.provider);
            m_langPacks.Push(run.provider != null ? run.provider.langPack : null);

            var steps = run.provider != null ? run.provider.instructions : null;
            for (var i = 0; steps != null && i < steps.Count && !m_suspended; i++) {
                var step = steps[i];
                step.suspend = Suspend;
                step.Execute(this);
                if (generation != m_generation) {
                    yield break;
                }

                var wait = step.Wait();
                while (!m_suspended && wait != null && wait.MoveNext()) {
                    yield return wait.Current;
                    if (generation != m_generation) {
                        yield break;
                    }
                }
                step.suspend = null;

                while (!m_suspended && m_inserted.Count > 0) {
                    var inner = Perform(m_inserted.Dequeue(), generation);
                    while (inner.MoveNext()) {
                        yield return inner.Current;
                    }
                    if (generation != m_generation) {
                        yield break;
                    }
                }

                i += m_skip;
                m_skip = 0;
            }

            m_langPacks.Pop();
            ReleaseLocks(run.provider);
            if (run.provider == null || run.provider.cleanUpAfterInstructions) {
                CleanUp();
            }
            if (run.onFinish != null) {
                run.onFinish(m_suspended);
            }
        }

        void Suspend() {
            m_suspended = true;
        }

        void TakeLocks(IInstructionsProvider provider) {
            if (provider == null) {
                return;
            }
            if (provider.lockGameUIButtons) {
                LockGameUI();
            }
            foreach (var feature in provider.lockFeatures) {
                LockFeature(feature);
            }
            if (provider.lockActionSender) {
                ActionSenderLocker(true);
            }
        }

        void ReleaseLocks(IInstructionsProvider provider) {
            if (provider == null) {
                return;
            }
            if (provider.lockActionSender) {
                ActionSenderLocker(false);
            }
            foreach (var feature in provider.lockFeatures) {
                UnlockFeature(feature);
            }
            if (provider.lockGameUIButtons) {
                UnlockGameUI();
            }
        }

        // Takes away everything the steps left on screen and every lock they hold.
        void CleanUp() {
            ShutUp();
            ClearArrow();
            if (spotlight != null) {
                spotlight.ClearAnimation();
            }
            isFingerShow(false);
            if (seHandle != null) {
                InstructorVoicePlayer.Stop(seHandle);
                seHandle = null;
            }
            foreach (var slot in m_characters.Keys.ToList()) {
                DestroyCharacter(slot);
            }
            foreach (var obj in activePanelObjects) {
                if (obj != null) {
                    obj.SetActive(true);
                }
            }
            activePanelObjects.Clear();
            UnlockAllFeature();
            lockerControllers.UnlockAll();
            m_events.Clear();
            m_skip = 0;
        }

        #endregion

        #region Locks

        public void LockGameUI() {
            lockerControllers.Lock(GameUI.Instance);
        }

        public void UnlockGameUI() {
            lockerControllers.Unlock(GameUI.Instance);
        }

        public void LockGameUIElement(GameUIElement.Behaviour behaviour) {
            lockerControllers.Lock(GameUI.Instance.GetVisibilityController(behaviour));
        }

        public void UnlockGameUIElement(GameUIElement.Behaviour behaviour) {
            lockerControllers.Unlock(GameUI.Instance.GetVisibilityController(behaviour));
        }

        public void LockGridInput() {
            lockerControllers.Lock(SingletonBehaviour<GridInput>.Instance);
        }

        public void UnlockGridInput() {
            lockerControllers.Unlock(SingletonBehaviour<GridInput>.Instance);
        }

        /// <summary>
        /// Holds (true) or lets go of (false) the player's actions, which are kept back meanwhile.
        /// </summary>
        public void ActionSenderLocker(bool isLock) {
            if (isLock) {
                lockerControllers.Lock(SingletonBehaviour<ActionSender>.Instance);
            } else {
                lockerControllers.Unlock(SingletonBehaviour<ActionSender>.Instance);
            }
        }

        public void LockFeature(FeatureType feature) {
            SingletonBehaviour<GridFacade>.Instance.features[feature].Lock();
            m_lockedFeatures.Add(feature);
        }

        /// <summary>
        /// Lets go of one lock the tutorial holds on the feature; a feature it did not lock is
        /// left alone.
        /// </summary>
        public void UnlockFeature(FeatureType feature) {
            if (m_lockedFeatures.Remove(feature)) {
                SingletonBehaviour<GridFacade>.Instance.features[feature].Unlock();
            }
        }

        public void LockAllFeature() {
            foreach (FeatureType feature in Enum.GetValues(typeof(FeatureType))) {
                LockFeature(feature);
            }
        }

        /// <summary>
        /// Lets go of every feature lock the tutorial holds.
        /// </summary>
        public void UnlockAllFeature() {
            var features = SingletonBehaviour<GridFacade>.Instance.features;
            foreach (var feature in m_lockedFeatures) {
                features[feature].Unlock();
            }
            m_lockedFeatures.Clear();
        }

        #endregion

        #region Screen

        public void ShowPanel(string panelName) {
            SingletonBehaviour<PanelManager>.Instance.Show<Panel>(panelName);
        }

        public void HidePanel(string panelName) {
            var panel = SingletonBehaviour<PanelManager>.Instance.GetPanel(panelName);
            if (panel != null) {
                panel.Hide();
            }
        }

        public void GrayOutAnimation() {
            spotlight.GrayOut();
        }

        public void isFingerShow(bool show) {
            if (m_finger != null) {
                m_finger.SetActive(show);
            }
        }

        /// <summary>
        /// Hangs an arrow on every receipter that takes the step, and on the step's own target:
        /// a UI element, a building, a cell or a mob.
        /// </summary>
        public void GenerateArrow(ArrowInstruction inst) {
            foreach (var receipter in FindObjectsOfType<TutorialArrowReceipter>()) {
                if (receipter.Match(inst) && receipter.ShouldShow()) {
                    AddArrow(receipter.transform, inst.offset);
                }
            }

            var facade = SingletonBehaviour<GridFacade>.Instance;
            if (inst is ArrowOnUIInstruction) {
                var marker = TransformMarker.Retrieve(((ArrowOnUIInstruction)inst).target.ToString());
                if (marker != null) {
                    AddArrow(marker.myTransform, inst.offset);
                }
            } else if (inst is ArrowOnBuildingInstruction) {
                var matcher = ((ArrowOnBuildingInstruction)inst).matcher;
                var building = facade.buildings.FirstOrDefault(x => matcher.Match(x.buildingModel));
                if (building != null) {
                    AddArrow(building.transform, inst.offset);
                }
            } else if (inst is ArrowOnSkillBuildingInstruction) {
                var skill = ((ArrowOnSkillBuildingInstruction)inst).skill;
                var building = facade.buildings.FirstOrDefault(x => x.buildingModel.HasAnySkill(skill));
                if (building != null) {
                    AddArrow(building.transform, inst.offset);
                }
            } else if (inst is ArrowOnMobInstruction) {
                var def = ((ArrowOnMobInstruction)inst).mob;
                var mob = global::Singleton<MobController>.I.mobs.FirstOrDefault(x => x.def == def);
                if (mob != null) {
                    AddArrow(mob.transform, inst.offset);
                }
            } else if (inst is ArrowOnGridInstruction) {
                var arrow = AddArrow(facade.transform, Vector3.zero);
                arrow.transform.position = GridFacade.GridToWorld(((ArrowOnGridInstruction)inst).pos) + inst.offset;
            }
        }

        public void ClearArrow() {
            foreach (var arrow in m_arrows) {
                if (arrow != null) {
                    Destroy(arrow);
                }
            }
            m_arrows.Clear();
        }

        GameObject AddArrow(Transform parent, Vector3 offset) {
            // Without an arrow prefab the arrow is a bare object that only marks the place.
            var arrow = m_arrowPrefab != null ? (GameObject)Instantiate(m_arrowPrefab) : new GameObject("TutorialArrow");
            arrow.transform.parent = parent;
            arrow.transform.localPosition = offset;
            m_arrows.Add(arrow);
            return arrow;
        }

        /// <summary>
        /// Stops the population fast-forward of the current user after the given seconds.
        /// </summary>
        public void StopFastforward(float seconds, Buildings buildings) {
            StartCoroutine(StopFastforwardAfter(SingletonBehaviour<GridFacade>.Instance.currentUser, seconds, buildings));
        }

        IEnumerator StopFastforwardAfter(UserModel user, float seconds, Buildings buildings) {
            yield return new WaitForSeconds(seconds);
            user.StopFastForward(buildings);
        }

        #endregion

        #region Characters

        /// <summary>
        /// Loads the presenter's talk character into the slot, replacing the one there, and hands
        /// it to onCreated.
        /// </summary>
        public void CreateCharacter(MessagePresenter presenter, int slot, Action<Character> onCreated) {
            DestroyCharacter(slot);
            var name = GetCharacterName(presenter);
            var chara = Character.Load(name);
            if (chara == null) {
                logger.Error("no talk character {0} for {1}", name, presenter);
                return;
            }
            m_characters[slot] = chara;
            if (onCreated != null) {
                onCreated(chara);
            }
        }

        /// <summary>
        /// The character in the slot, or null.
        /// </summary>
        public Character GetCharacter(int slot) {
            Character chara;
            if (!m_characters.TryGetValue(slot, out chara) || chara == null) {
                return null;
            }
            return chara;
        }

        public void DestroyCharacter(int slot) {
            Character chara;
            if (!m_characters.TryGetValue(slot, out chara)) {
                return;
            }
            m_characters.Remove(slot);
            if (chara != null) {
                m_characterHomes.Remove(chara);
                Destroy(chara.gameObject);
            }
        }

        /// <summary>
        /// Slides the characters on the left in (true) or out (false).
        /// </summary>
        public void CharacterAnimate(bool show) {
            foreach (var chara in m_characters.Values.Where(x => x != null && !x.isRight).ToList()) {
                Slide(chara, show, null);
            }
        }

        /// <summary>
        /// Slides the characters on the right in (true) or out (false).
        /// </summary>
        public void CharacterAnimateRight(bool show) {
            foreach (var chara in m_characters.Values.Where(x => x != null && x.isRight).ToList()) {
                Slide(chara, show, null);
            }
        }

        /// <summary>
        /// Slides the slot's character out and destroys it.
        /// </summary>
        public void FadeoutDestroyAnimate(int slot) {
            var chara = GetCharacter(slot);
            if (chara == null) {
                return;
            }
            Slide(chara, false, () => {
                // The slot may hold another character by now.
                if (GetCharacter(slot) == chara) {
                    DestroyCharacter(slot);
                }
            });
        }

        // A character comes in from beyond its own side of the screen to where it was placed, and
        // goes out the same way.
        void Slide(Character chara, bool show, Action onComplete) {
            Vector2 home;
            if (show || !m_characterHomes.TryGetValue(chara, out home)) {
                home = chara.position;
                m_characterHomes[chara] = home;
            }
            var away = home + new Vector2(chara.isRight ? CharacterSlide : -CharacterSlide, 0);
            var from = show ? away : chara.position;
            var to = show ? home : away;
            chara.SetPosition(from);
            this.Tween01(CharacterSlideDuration, t => {
                if (chara != null) {
                    chara.SetPosition(Vector2.Lerp(from, to, t));
                }
            }, Methods.easeOutQuad, ctx => {
                if (onComplete != null) {
                    onComplete();
                }
            });
        }

        // The player's company secretary is the instructor; the others are fixed characters.
        string GetCharacterName(MessagePresenter presenter) {
            switch (presenter) {
            case MessagePresenter.PENNY:
                return Session.current.user.company.secretaryModelName;
            case MessagePresenter.TALKMAN:
                return "Talkman";
            case MessagePresenter.BILLBANKS:
                return "BB";
            default:
                return string.Empty;
            }
        }

        #endregion

        #region Messages

        /// <summary>
        /// Shows the message under msgId in the window on the chosen side, typed out letter by
        /// letter while the character in the slot speaks (isSpeak, with the mouth layer at weight).
        /// With dontWait nobody taps through it, so it shows whole at once.
        /// </summary>
        public void Say(MessagePresenter presenter, string msgId, bool dontWait, bool isRight, int slot, bool isSpeak, float weight) {
            ShutUp();
            m_message = ResolveMessage(msgId);
            var window = isRight ? m_messageWindowRight : m_messageWindow;
            if (window != null) {
                window.SetActive(true);
            }
            m_messageLabel = isRight ? m_messageTextRight : m_messageText;

            m_speaker = isSpeak ? GetCharacter(slot) : null;
            if (m_speaker != null) {
                var layer = m_speaker.GetAnimationLayerIndex("Speak");
                if (layer.HasValue) {
                    m_speaker.motionAnimator.SetLayerWeight(layer.Value, weight);
                    m_speaker.motionAnimator.CrossFade("EX_Speak00" + UnityEngine.Random.Range(1, 3), 0.2f);
                }
            }

            if (dontWait || m_message.Length == 0) {
                EndTyping();
            } else {
                m_typing = StartCoroutine(Type());
            }
        }

        /// <summary>
        /// A tap on a message being typed shows it whole and returns true; on a message already
        /// whole it returns false.
        /// </summary>
        public bool SaySkip() {
            if (m_typing == null) {
                return false;
            }
            EndTyping();
            return true;
        }

        /// <summary>
        /// Closes the message.
        /// </summary>
        public void ShutUp() {
            if (m_typing != null) {
                StopCoroutine(m_typing);
                m_typing = null;
            }
            StopSpeaking();
            SetLabel(string.Empty);
            m_message = string.Empty;
            m_messageLabel = null;
            if (m_messageWindow != null) {
                m_messageWindow.SetActive(false);
            }
            if (m_messageWindowRight != null) {
                m_messageWindowRight.SetActive(false);
            }
        }

        /// <summary>
        /// The text of the entry in the pack of the running tutorial; the key itself when the
        /// pack lacks it.
        /// </summary>
        public string ResolveMessage(LangEntry.Ref message) {
            return ResolveMessage(message.id);
        }

        string ResolveMessage(string id) {
            var pack = m_langPacks.Count > 0 ? m_langPacks.Peek() : null;
            var text = pack != null ? pack.Get(id) : null;
            return text ?? id;
        }

        IEnumerator Type() {
            var startAt = Time.time;
            var shown = 0;
            while (shown < m_message.Length) {
                shown = Mathf.Min(m_message.Length, (int)((Time.time - startAt) * m_charactersPerSecond));
                SetLabel(m_message.Substring(0, shown));
                yield return null;
            }
            m_typing = null;
            StopSpeaking();
        }

        void EndTyping() {
            if (m_typing != null) {
                StopCoroutine(m_typing);
                m_typing = null;
            }
            SetLabel(m_message);
            StopSpeaking();
        }

        void SetLabel(string text) {
            if (m_messageLabel != null) {
                m_messageLabel.text = text;
            }
        }

        // The speaker goes back to idling, as a character does when its voice ends.
        void StopSpeaking() {
            if (m_speaker != null) {
                m_speaker.motionAnimator.SetBool("Idoling", true);
                m_speaker = null;
            }
        }

        #endregion
    }
}
