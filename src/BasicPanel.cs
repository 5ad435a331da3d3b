/*
 * Panel that exposes close and back requests as events. RequestClose and RequestBack invoke
 * whatever handlers are subscribed.
 */
#region

using System;

using UnityEngine;

#endregion

public class BasicPanel : Panel
{
    /// <summary>
    /// Starting from an empty lambda means a request with no subscribers does nothing instead of
    /// throwing.
    /// </summary>
    private Action hide = () => { };

    private Action back = () => { };

    public event Action OnRequestClose
    {
        add
        {
            hide += value;
        }
        remove
        {
            hide -= value;
        }
    }

    public event Action OnRequestBack
    {
        add
        {
            back += value;
        }
        remove
        {
            back -= value;
        }
    }

    public void RequestClose()
    {
        hide();
    }

    public void RequestBack()
    {
        back();
    }
}
