/*
 * The title screen's private handlers forward start, invite and settings presses to delegates that
 * the screen's owner assigns, and ShowUIButtons shows or hides the button group.
 */
using UnityEngine;
using System;

namespace President.Title {
    public class TitleController : SingletonBehaviour<TitleController> {
        public Action RequestStart;
        public Action RequestInvite;
        public Action RequestSettings;

        [SerializeField]
        private GameObject UIButtons;

        public void ShowUIButtons( bool show ) {
            UIButtons.SetActive( show );
        }

        private void OnStart() {
            // Invoking an unassigned delegate throws, so each Request delegate must be set before
            // its handler runs.
            RequestStart();
        }

        private void OnInvite() {
            RequestInvite();
        }

        private void OnSettings(){
            RequestSettings();
        }
    }
}
