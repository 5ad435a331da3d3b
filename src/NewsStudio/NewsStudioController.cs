/*
 * Holds the news studio's camera and progress bar, passes a close of the news on to whoever
 * subscribed to OnComplete, and destroys its own game object on Discard.
 */
using UnityEngine;

using System;

namespace President.NewsStudio {
    public class NewsStudioController : SingletonBehaviour<NewsStudioController> {
        [SerializeField]
        public Camera StudioCamera;

        // ProgressBar Controller
        [SerializeField]
        public ProgressBar Progress;

        /// <summary>
        /// Starts as a no-op delegate so that OnCloseNews can invoke it even when nobody has
        /// subscribed.
        /// </summary>
        private Action onComplete_ = () => { };
        public event Action OnComplete
        {
            add { onComplete_ += value; }
            remove { onComplete_ -= value; }
        }

        public void OnCloseNews()
        {
            this.onComplete_();
        }

        public void Discard()
        {
            GameObject.Destroy( this.gameObject );
        }
    }
}
