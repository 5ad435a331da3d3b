/*
 * Waits frame by frame until Main reports that the game scene has loaded. Then it applies the
 * building sprite settings, activates the grid facade, and moves to StartingState in single-player
 * login mode. Back presses are ignored while this runs.
 */
using System.Collections;
using UnityEngine;
using President.Models;
using President.Grid;
using Message;

namespace President.App.MainStates
{
	public class PrepareGridState : Base
	{
		public PrepareGridState() : base ()
		{
		}
		
		protected override void EnterImpl()
		{
            StartCoroutine(Process());
		}

        private IEnumerator Process()
		{
            while (!SingletonBehaviour<Main>.Instance.IsFinishLoadGameScene)
            {
                // yield return 0 resumes on the next frame, so the loop checks once per frame
                // without blocking.
                yield return 0;
            }

            manager.ApplyBuildingSpriteSettings();

            GridFacade.Instance.Activate();

            manager.State<Main>().Enter<StartingState>(s =>
            {
                s.Setup(StartingState.LoginType.Single, false, true);
            });
        }

        public override void OnBack()
        {
            // do nothing
        }
    }
}
