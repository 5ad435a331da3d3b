/*
 * Panel attribute whose canPresent is true only while PanelManager.Instance reports it is ready
 * for show.
 */
using UnityEngine;


namespace President.Views
{
    public class IgnoreWhenNotReady : PanelAttribute
    {
        public IgnoreWhenNotReady( )
        {
        }

        public override bool canPresent
        {
            get
            {
                return PanelManager.Instance.IsReadyForShow;
            }
        }
    }
}
