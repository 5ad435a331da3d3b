/*
 * Confirmation dialog with a text message. It shows either a set of build buttons or one centered
 * OK button. Ok and BuildingModify each queue their callback on PanelHided and then hide, so
 * listeners run after the hide finishes rather than immediately.
 */
using System;
using President;
using President.Grid;
using System.Linq;
using UnityEngine;

public class PanelPresentConfirm : Panel
{
    [SerializeField]
    private TextMesh m_message;
    [SerializeField]
    private GameObject[] m_buildable;
    [SerializeField]
    private GameObject m_centerOk;
    /// <summary>
    /// Both delegates start with an empty lambda that outside code cannot remove, so invoking them
    /// never hits a null delegate even with no subscribers.
    /// </summary>
    private Action m_onOk = () => { };
    private Action m_onBuildImmediately = () => { };

    public event Action OnOk
    {
        add
        {
            m_onOk += value;
        }
        remove
        {
            m_onOk -= value;
        }
    }
    public event Action OnBuildImmediately
    {
        add
        {
            m_onBuildImmediately += value;
        }
        remove
        {
            m_onBuildImmediately -= value;
        }
    }

    public string message
    {
        set { this.m_message.SetText(value); }
    }

    private GridFacade facade
    {
        get { return SingletonBehaviour<GridFacade>.Instance; }
    }

    /// <summary>
    /// buildable true shows every m_buildable object and hides the center OK; false does the
    /// reverse.
    /// </summary>
    public void SetButton(bool buildable)
    {
        for(int i = 0; i < this.m_buildable.Count(); i++)
        {
            this.m_buildable[i].SetActive(buildable);
        }
        this.m_centerOk.SetActive(!buildable);
    }

    /// <summary>
    /// Each call adds another PanelHided handler before hiding, so the OnOk listeners fire from the
    /// hide event.
    /// </summary>
    private void Ok()
    {
        this.PanelHided += () => {
            m_onOk();
        };
        this.Hide();
    }

    /// <summary>
    /// Like Ok, but fires the OnBuildImmediately listeners once the panel has hidden.
    /// </summary>
    public void BuildingModify(Button btn = null)
    {
        this.PanelHided += () =>
        {
            m_onBuildImmediately();
        };
        this.Hide();
    }
}
