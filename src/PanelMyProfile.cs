/*
 * Shows a Visitor inside the profile panel by reparenting it under a locator and putting its model
 * into an idle pose on the GameUI layer.
 */
using UnityEngine;
using President.Views;
using President.Grid;

[UnselectGrid]
public class PanelMyProfile : BasicPanel
{
    [SerializeField]
    private Transform m_visitorLocator;
    private Visitor m_visitor;

    /// <summary>
    /// Any previously shown visitor's GameObject is destroyed first, so the panel only ever owns
    /// one. The new one gets an identity local transform under m_visitorLocator. If the visitor's
    /// model is already loaded it is set up at once; otherwise VisitorLoadComplete is public and
    /// can be called once the model exists.
    /// </summary>
    public void SetVisitor(Visitor visitor)
    {
        if (m_visitor != null)
        {
            Destroy(m_visitor.gameObject);
            m_visitor = null;
        }

        var t = visitor.transform;
        t.parent = m_visitorLocator;
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;

        m_visitor = visitor;

        if (m_visitor != null && m_visitor.modelObject != null)
        {
            VisitorLoadComplete();
        }
    }

    /// <summary>
    /// Does nothing until both the visitor and its model exist. It then pushes the model to z = -10
    /// locally and moves the whole visitor hierarchy onto the GameUI layer. Finally it enters the
    /// VisitorIdle state.
    /// </summary>
    public void VisitorLoadComplete()
    {
        if (m_visitor && m_visitor.modelObject)
        {
            var obj = m_visitor.modelObject;
            var t = obj.transform;
            t.localPosition = new Vector3(0f, 0f, -10f);
            t.localScale = Vector3.one;
            m_visitor.gameObject.SetLayerRecursively(LayerManager.GameUI);
            m_visitor.stateManager.Enter<VisitorIdle>();
        }
    }
}
