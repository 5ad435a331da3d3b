/*
 * Title screen panel: HideTitleAndDispSkip hides the start, advanced and cache buttons and shows
 * the movie skip button a second later, and OnSkipMovie forwards skip presses to a caller-supplied
 * callback.
 */
using UnityEngine;
using President.Models;
using President.Views;

    [UnselectGrid]
    public class TitlePanel : BasicPanel {
        [SerializeField]
        GameObject  startButton;
        [SerializeField]
        GameObject  advancedButton;
        [SerializeField]
        GameObject  cacheButton;

        [SerializeField]
        GameObject  movieSkipButton;

        /// <summary>
        /// If no callback is set, a skip press does nothing.
        /// </summary>
        public System.Action    onSkipMovie;
        
        public void HideTitleAndDispSkip() {
            // ボタンを非表示、1秒後にスキップボタンを表示するコルーチンを挙げる
            startButton.SetActive(false); 
            advancedButton.SetActive(false); 
            cacheButton.SetActive(false);
            StartCoroutine(DelaySkipButtonActivate(1f));
        }

        System.Collections.IEnumerator DelaySkipButtonActivate(float sec) {
            // WaitForSeconds counts scaled time, so a zero time scale holds the skip button back.
            yield return new WaitForSeconds(sec); 
            movieSkipButton.SetActive(true);
        }

        private void OnSkipMovie() {
            if (onSkipMovie != null) { 
                onSkipMovie();
            }
        }
    }
