/*
 * Tutorial steps for voice playback. The play steps store the returned SEHandle on the controller.
 * The stop step reads that shared handle, stops it, clears it and puts the first character back
 * into its idle state. The release step frees played voice assets and persists a completion flag
 * in PlayerPrefs.
 */
using UnityEngine;
using President.TalkChara;

namespace President.Tutorial.Defs {
    [Describe("サウンド/パートボイスを再生する")]
    [SubClass(TutorialInstructionType.SOUND_PLAY_PART_VOICE)]
    public class PlayPartVoiceInstruction : TutorialInstruction {
        [SerializableField("id")]
        private int m_seId;
        public PlayPartVoiceInstruction() {
        }
        public override void Execute(TutorialController controller) {
            // Company id 1 selects the pa_lu prefix and any other id selects pa_pe; the id is
            // zero-padded to three digits, so 7 becomes pa_lu_007.
            var bgm = President.Models.Session.current.user.company.id == 1
                ? string.Format("pa_lu_{0}", m_seId.ToString("D3"))
                : string.Format("pa_pe_{0}", m_seId.ToString("D3"));
            // Stored on the controller so that a later StopTutorialVoiceInstruction can stop this
            // sound.
            controller.seHandle = new SEHandle(global::Singleton<SoundManager>.Instance.PlaySE(bgm));
        }
    }

    [Describe("サウンド/チュートリアルボイス(START_TUTORIAL以外)を再生する")]
    [SubClass(TutorialInstructionType.SOUND_PLAY_TUTORIAL_OTHER_VOICE)]
    public class PlayTutorialOtherVoiceInstruction : TutorialInstruction {
        [SerializableField("id")]
        private int m_seId;
        public PlayTutorialOtherVoiceInstruction() {
        }
        public override void Execute(TutorialController controller) {
            var seHandle = InstructorVoicePlayer.Play(m_seId, false);
            controller.seHandle = seHandle;
        }
    }

    [SubClass(TutorialInstructionType.SOUND_PLAY_TUTORIAL_VOICE)]
    [Describe("サウンド/チュートリアルボイスを再生する")]
    public class PlayTutorialVoiceInstruction : TutorialInstruction {
        [SerializableField("id")]
        private int m_seId;

        public PlayTutorialVoiceInstruction() {
        }

        public override void Execute(TutorialController controller) {
            var seHandle = InstructorVoicePlayer.Play(m_seId, true);
            controller.seHandle = seHandle;
        }
    }

    [SubClass(TutorialInstructionType.SOUND_STOP_TUTORIAL_VOICE)]
    [Describe("サウンド/ボイスを停止する")]
    public class StopTutorialVoiceInstruction : TutorialInstruction {
        public StopTutorialVoiceInstruction() {
        }

        public override void Execute(TutorialController controller) {
            // Does nothing when no handle is stored; otherwise it clears the handle so a second
            // stop is a no-op.
            if (controller.seHandle != null) {
                InstructorVoicePlayer.Stop(controller.seHandle);
                controller.seHandle = null;

                var instructor = controller.GetCharacter(0);
                if (instructor != null) {
                    // Character slot 0 is set to idle only when it exists.
                    instructor.motionAnimator.SetBool("Idoling", true);
                }
            }
        }
    }

    [SubClass(TutorialInstructionType.SOUND_RELEASE_TUTORIAL_START_VOICE)]
    [Describe("サウンド/チュートリアルのボイスをリリース")]
    public class ReleaseTutorialVoiceInstruction : TutorialInstruction {
        public ReleaseTutorialVoiceInstruction() {
        }

        public override void Execute(TutorialController controller) {
            InstructorVoicePlayer.ReleasePlayedVoiceAssets();
            UnityEngine.PlayerPrefs.SetInt("ClearStartTutorial", 1);
            // Saves immediately, so the flag survives an app exit right after this step.
            UnityEngine.PlayerPrefs.Save();
        }
    }
}
