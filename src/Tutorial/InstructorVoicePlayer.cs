using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.Tutorial {
    /// <summary>
    /// Plays the tutorial instructor's voice lines by number. The instructor is the player's
    /// company secretary, so company 1 speaks the "lu" lines and the other company the "pe" lines,
    /// as the part voices do (e.g. line 7 is tu_lu_007).
    /// </summary>
    public static class InstructorVoicePlayer {
        // The clip each playing handle was started with, so it can be stopped by handle.
        static Dictionary<int, string> s_playing = new Dictionary<int, string>();
        // The first-run tutorial's clips played so far, kept until that tutorial releases them.
        static HashSet<string> s_startTutorialVoices = new HashSet<string>();

        /// <summary>
        /// startTutorial marks a line of the first-run tutorial, held until
        /// ReleasePlayedVoiceAssets.
        /// </summary>
        public static SEHandle Play(int id, bool startTutorial) {
            var clip = GetClipName(id);
            var handle = new SEHandle(global::Singleton<SoundManager>.Instance.PlaySE(clip));
            s_playing[(int)handle] = clip;
            if (startTutorial) {
                s_startTutorialVoices.Add(clip);
            }
            return handle;
        }

        public static void Stop(SEHandle handle) {
            string clip;
            if (s_playing.TryGetValue((int)handle, out clip)) {
                s_playing.Remove((int)handle);
                global::Singleton<SoundManager>.Instance.StopSE(clip);
            }
        }

        /// <summary>
        /// Lets go of the first-run tutorial's lines once it is over: any still playing stops.
        /// </summary>
        public static void ReleasePlayedVoiceAssets() {
            foreach (var clip in s_startTutorialVoices) {
                global::Singleton<SoundManager>.Instance.StopSE(clip);
            }
            foreach (var handle in s_playing.Where(x => s_startTutorialVoices.Contains(x.Value)).Select(x => x.Key).ToList()) {
                s_playing.Remove(handle);
            }
            s_startTutorialVoices.Clear();
        }

        static string GetClipName(int id) {
            var speaker = Session.current.user.company.id == 1 ? "lu" : "pe";
            return string.Format("tu_{0}_{1}", speaker, id.ToString("D3"));
        }
    }
}
