using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.President.ViewModels;
using President;
using President.Views;
using President.Models.Defs;
using President.Models;
using President.TalkChara;

    [UnselectGrid]
    public class PlayerLevelupPanel : BasicPanel {
        [SerializeField]
        private TextSpeechBox textSpeechBox;

        [SerializeField]
        private LevelUpReword reword;
        [SerializeField]
        private GameObject rewordRoot;
        [SerializeField]
        private GameObject rewordCaption;
        List<LevelUpReword>   rewords = new List<LevelUpReword>();
        [SerializeField]
        private GameObject titleRoot;
        [SerializeField]
        private Animator titleAnimator;

        [SerializeField]
        private GameObject messageRoot;
        [SerializeField]
        private Animator messageBaloonAnimator;
        Animator characterAnimator;

        [SerializeField]
        private GameObject ItemRoot;

        LevelDef def;

        float timeCounter = 0;

        bool    m_proceed = false;
        bool    m_fbDialogShown = false;
        [SerializeField]
        List<int>   facebookSharePeople = new List<int>();

        [SerializeField]
        List<GameObject>    newItems = new List<GameObject>();

        PlayerLevelupViewModel viewModel;
        Character character;

        public TextSpeechBox TextSpeechBox { get { return this.textSpeechBox; } }
        public Animator TitleAnimator { get { return this.titleAnimator; } }
        public Animator MessageBaloonAnimator { get { return this.messageBaloonAnimator; } }

        //================================================
        //
        // MonoBehaviour methods
        //
        //================================================

        void Awake() {
            FacebookController.Instance.OnFacebookSendFeed += OnFacebookFeed;
        }

        void OnDestroy() {
            FacebookController.Instance.OnFacebookSendFeed -= OnFacebookFeed;
        }

        //================================================
        //
        // Methods
        //
        //================================================
        public void Setup(PlayerLevelupViewModel vm, Character chara) {
            viewModel = vm;
            def = viewModel.def;
            SetCharacter(chara);

            foreach(GameObject o in newItems) {
                o.transform.localScale = new Vector3(0f, 0f, 1f);
            }

            messageBaloonAnimator.gameObject.SetActive(false);
            reword.gameObject.SetActive(false);
            rewordRoot.SetActive(false);

            StartCoroutine(Update_Impl());
        }

        private bool isNext = false;

        private IEnumerator Update_Impl() {
            if (def.missionId != 0) {
                MissionDef    mission = Def<MissionDef>.Get(def.missionId);
                if (mission != null) {
                    foreach(var reword in mission.rewards) {
                        var r = ((GameObject)GameObject.Instantiate(this.reword.gameObject)).GetComponent<LevelUpReword>();
                        yield return StartCoroutine(r.Setup(reword, 0));
                        r.transform.parent = rewordRoot.transform;
                        r.transform.localRotation = Quaternion.identity;
                        r.transform.localScale = Vector3.one;
                        rewords.Add(r);
                    }
                }
            }
            if (rewords.Count == 0) {
                // nop
            } else if (rewords.Count == 1) {
                rewordCaption.transform.localPosition = new Vector3(-165,  rewordCaption.transform.localPosition.y, rewordCaption.transform.localPosition.z);
                rewords[0].transform.localPosition = new Vector3(-65, 0, 0);
            } else if (rewords.Count == 2) {
                rewordCaption.transform.localPosition = new Vector3(-250,  rewordCaption.transform.localPosition.y, rewordCaption.transform.localPosition.z);
                rewords[0].transform.localPosition = new Vector3(-150, 0, 0);
                rewords[1].transform.localPosition = new Vector3(80, 0, 0);
            }
			
            while(IsPlayingTitleAnime()) {
                yield return new WaitForEndOfFrame();
            }

            Singleton<SoundManager>.Instance.PlaySE("014_e_hanabi", 1f, 0f, true);

            if (rewords.Count > 0) {
                this.isNext = false;
                rewordRoot.SetActive(true);
                rewordRoot.transform.localPosition = new Vector3(800, rewordRoot.transform.localPosition.y, rewordRoot.transform.localPosition.z);
                iTween.MoveTo(rewordRoot, iTween.Hash("x", 0f, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "OnCompleteRewordAppear", "oncompletetarget", this.gameObject));
                while (!isNext) {
                    yield return new WaitForEndOfFrame();
                }
                foreach(var r in rewords) {
                    r.gameObject.SetActive(true);
                    yield return StartCoroutine(r.CountUp(0.2f));
                    r.ApplyToData();
                }
            }

			this.isNext = false;
            if (rewords.Count > 0) {
                float nextTimer = 0f;
                while (!Input.GetMouseButtonDown(0) && nextTimer < 0.8f) {
                    nextTimer += Time.deltaTime;
                    yield return null;
                }
                GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.COIN).forceUnlocked = false;
                GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.BCOIN).forceUnlocked = false;
                GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.GOLD).forceUnlocked = false;
                iTween.MoveTo(rewordRoot, iTween.Hash("x", -800f, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "OnCompleteRewordRemove", "oncompletetarget", this.gameObject));
                while (!isNext) {
                    yield return new WaitForEndOfFrame();
                }
            }

            iTween.ScaleTo(titleRoot, iTween.Hash("scale", new Vector3(0.5f, 0.5f, 1f), "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad));
            iTween.MoveTo(titleRoot, iTween.Hash("y", 125f, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));

            if (this.character != null) {
                this.character.gameObject.SetActive(true);
                this.character.SetDirection(false);
                this.character.SetPosition(new Vector2(-1.25f, -1f));
                if (this.characterAnimator != null) {
                    this.characterAnimator.Play("FadeInPenny");
                }

                string message = !President.Models.Session.current.user.IsBillCompany() ? this.def.messageByLucy : this.def.message;
                textSpeechBox.SetText(VariableExpander.defaultExpander.Expand(message), false, false);
                Speak(0.8f);
                messageBaloonAnimator.gameObject.SetActive(true);
                messageBaloonAnimator.SetBool("isLeft", true);
                messageRoot.transform.position = new Vector3(34, -10033, 0);

                this.character.motionAnimator.CrossFade(this.def.bodyAnim, 0.2f);

                int? faceLayerId = this.character.GetAnimationLayerIndex("Expression");
                if (faceLayerId != null) {
                    this.character.motionAnimator.Play(this.def.faceAnim, (int)faceLayerId);
                }

                yield return new WaitForSeconds(0.5f);

                this.character.PlayVoice(this.def.voice);
            }

            isNext = false;

            int needDisplayNum = this.viewModel.UnlockViewModels.Count;
            int displayStartId = 0;

            Vector3 itemRootDefaultPos = ItemRoot.transform.localPosition;

            while(!isNext) {
                ItemRoot.transform.localPosition = itemRootDefaultPos;
				
                int displayNum = Mathf.Min(viewModel.unlockItems.Count, newItems.Count);
                SetupNewItemPosition(displayNum);


                int count = 0;
                List<GameObject> dispItems = newItems.GetRange(0, displayNum);
                float scale = 1f;
                if(displayNum == 1) {
                    scale = 2f;
                }
                else if(displayNum == 2){
                    scale = 1.5f;
                }
                foreach(GameObject ni in dispItems) {
                    iTween.ScaleTo(ni, iTween.Hash("scale", Vector3.one * scale, "time", 0.5f, "delay", count * 0.15f, "onstart", "OnStartNewItemPop", "onstarttarget", this.gameObject, "easetype", iTween.EaseType.easeOutBack));
                    ++count;
                }
                yield return new WaitForSeconds(0.5f + count * 0.15f);
                dispItems.ForEach((di) => 
                {
                    di.transform.localScale = Vector3.one * scale;
                });

                // Facebook share
#if UNITY_IPHONE || UNITY_ANDROID
                if (!President.Models.Session.current.disableFb.share && !m_fbDialogShown && FacebookController.Instance.isLoggedIn && facebookSharePeople.Count > 0) {
                    if (facebookSharePeople.Contains(this.def.people) || 
                        this.def.people >= facebookSharePeople[facebookSharePeople.Count-1]) {
                        m_proceed = false;
                        m_fbDialogShown = true;
                        GameUI.Instance.ShowConfirmPanel(GameString.GetString(Message.Common_msg.FACEBOOK_SHARE_CONFIRM), () =>
                            {
                                this.OnPressFBShare();
                            }, () =>
                            {
                                m_proceed = true;
                            }
                        );
                        while(!m_proceed) {
                            yield return null;
                        }
                    }
                }
#endif
                // wait for click
                while(!Input.GetMouseButtonDown(0)) {
                    yield return null;
                }

                displayStartId += displayNum;
                if(displayStartId >= needDisplayNum) {
                    this.isNext = true;
                } else {
                    iTween.MoveTo(ItemRoot, iTween.Hash("name", "Remove", "x", -800f, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad));

                    yield return new WaitForSeconds(0.2f);
                    iTween.StopByName(ItemRoot, "Remove");

                    foreach(GameObject ni in newItems) {
                        ni.transform.localScale = Vector3.zero;
                    }

                    viewModel.OnNext();
                }
                yield return new WaitForEndOfFrame();
            }

            this.messageBaloonAnimator.gameObject.SetActive(false);

            foreach(GameObject ni in newItems) {
                iTween.ScaleTo(ni, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
            }
            if (this.characterAnimator != null) {
                this.characterAnimator.Play("FadeOutPenny");
            }

            yield return new WaitForSeconds(0.3f);

            Singleton<SoundManager>.Instance.StopSE("014_e_hanabi", 0f);
            Hide();
        }

        // facebook
        protected void OnPressFBShare() {
            FacebookController.Instance.SendFeed(string.Format(GameString.GetString(Message.Common_msg.FACEBOOK_FEED_TITLE), viewModel.def.people.ToString()));
        }
        protected void OnFacebookFeed(FBResult result) {
            m_proceed = true;
        }

        void OnStartNewItemPop() {
            Singleton<SoundManager>.Instance.PlaySE("109_e_icon_display", -1f, 0f, false);
        }

        public void SetCharacter(Character chara) {
            this.character = chara;
            if (this.character != null) {
                character.gameObject.SetActive(true);
                characterAnimator = character.GetComponentInChildren<Animator>();
                character.gameObject.SetActive(false);
            }
        }

        void SetupNewItemPosition(int num) {
            float playTimeZ = -100f;
            switch (num) {
            case 1:
                newItems[0].transform.localPosition = Vector3.zero;
                break;
            case 2:
                newItems[0].transform.localPosition = new Vector3(-100f, 0f, playTimeZ);
                newItems[1].transform.localPosition = new Vector3(150f, 0f, playTimeZ);
                break;
            case 3:
                newItems[0].transform.localPosition = new Vector3(-150f, 0f, playTimeZ);
                newItems[1].transform.localPosition = new Vector3(0f, 0f, playTimeZ);
                newItems[2].transform.localPosition = new Vector3(150f, 0f, playTimeZ);
                break;
            case 4:
                newItems[0].transform.localPosition = new Vector3(-75f, 50f, playTimeZ);
                newItems[1].transform.localPosition = new Vector3(75f, 50f, playTimeZ);
                newItems[2].transform.localPosition = new Vector3(-75f, -80f, playTimeZ);
                newItems[3].transform.localPosition = new Vector3(75f, -80f, playTimeZ);
                break;
            case 5:
                newItems[0].transform.localPosition = new Vector3(-150f, 50f, playTimeZ);
                newItems[1].transform.localPosition = new Vector3(0f, 50f, playTimeZ);
                newItems[2].transform.localPosition = new Vector3(150f, 50f, playTimeZ);
                newItems[3].transform.localPosition = new Vector3(-75f, -80f, playTimeZ);
                newItems[4].transform.localPosition = new Vector3(75f, -80f, playTimeZ);
                break;
            case 6:
                newItems[0].transform.localPosition = new Vector3(-150f, 50f, playTimeZ);
                newItems[1].transform.localPosition = new Vector3(0f, 50f, playTimeZ);
                newItems[2].transform.localPosition = new Vector3(150f, 50f, playTimeZ);
                newItems[3].transform.localPosition = new Vector3(-150f, -80f, playTimeZ);
                newItems[4].transform.localPosition = new Vector3(0f, -80f, playTimeZ);
                newItems[5].transform.localPosition = new Vector3(150f, -80f, playTimeZ);
                break;
            }
        }


        void OnCompleteRewordAppear() {
            this.isNext = true;
        }

        void OnCompleteRewordRemove() {
            this.isNext = true;
        }

        protected override void Update() {
            base.Update();
            timeCounter += Time.deltaTime;
        }

        public bool IsPlayingTitleAnime() {
            return this.timeCounter < 2f;
        }

        private void Speak(float weight) {
            if (this.textSpeechBox == null) {
                return;
            }
            if (this.characterAnimator == null) {
                return;
            }
            int layer = -1;
            for (int i = 0; i < this.characterAnimator.layerCount; ++i) {
                if (this.characterAnimator.GetLayerName(i) == "Speak") {
                    layer = i;
                    break;
                }
            }
            if (layer == -1) {
                return;
            }
            this.characterAnimator.SetBool("Idoling", false);
            this.characterAnimator.SetLayerWeight(layer, weight);
            this.characterAnimator.CrossFade("EX_Speak00" + Random.Range(1, 3).ToString(), 0.2f);
            StartCoroutine(SetEndSpeak());
        }

        private IEnumerator SetEndSpeak() {
            if (this.textSpeechBox == null) {
                yield break;
            }
            while (this.textSpeechBox.isSpeech) {
                yield return null;
            }
            this.characterAnimator.SetBool("Idoling", true);
        }
    }
