/*
 * Base class for states that run while the grid is in play. Enter, Leave and OnBack only call
 * through to Base. BackPlayingCommand uses up a back press by leaving a non-normal grid mode
 * first, then a non-normal game UI mode, and returns false when both are already normal.
 */
using President.Grid;
using President.Models;

namespace President.App.MainStates
{
    public abstract class PlayingState : Base
    {

        protected PlayingState()
            : base()
        { }

        protected bool paused
        {
            get;
            private set;
        }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Leave()
        {
            base.Leave();
        }

        public override void OnBack()
        {
            base.OnBack();
        }

        protected virtual void Update()
        {
        }

        /// <summary>
        /// Returns true when the press has been used. For example, while the grid is not in normal
        /// mode, one press only restores normal mode and leaves the UI as it is.
        /// </summary>
        protected override bool BackPlayingCommand()
        {
            if (!facade.IsNormalMode())
            {
                facade.StartNormal();
                return true;
            }

            if (!gameUI.IsNormal())
            {
                gameUI.View();
                return true;
            }

            return false;
        }

        private void OnApplicationPause(bool paused)
        {
        }
    }
}
