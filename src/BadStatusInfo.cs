/*
 * Keeps a status popup pinned above a followed world object. Each frame it projects a point 125
 * units above the object through the grid camera, then back through the UI camera. SetTextPosition
 * picks one of two preset text positions, depending on whether a button is shown.
 */
#region

using President;

using UnityEngine;

#endregion

using President.Grid;
using President.Views;

public class BadStatusInfo : MonoBehaviour
{
    public Transform m_followObject;

    [SerializeField]
    public TextMesh Message;

    [SerializeField]
    public GameObject MoveButton;

    [SerializeField]
    public GameObject ShopButton;

    [SerializeField]
    public tk2dTextMesh ShopButtonText;

    public GameObject repairButton;
    private readonly Vector3[] buttonPosition = { new Vector3(0f, 25f, -1f), new Vector3(0f, 0f, -1f) };

    // Update is called once per frame
    private void Update()
    {
        UpdatePosition();
    }

    public void UpdatePosition()
    {
        // With no follow target, the popup keeps its last position.
        if (m_followObject)
        {
            Vector3 camPos = m_followObject.position + new Vector3(0, 125f, 0);
            var screenPos = (Vector3)SingletonBehaviour<GridCamera>.Instance.WorldToScreen(camPos);
            var worldPoint = SingletonBehaviour<UICamera>.Instance.mainCamera.camera.ScreenToWorldPoint(screenPos);
            worldPoint.z = 0;
            transform.position = worldPoint;
        }
    }

    public void SetTextPosition(bool withButton)
    {
        // The text sits 25 units higher when a button is shown and at the origin otherwise; z is
        // -1 in both cases.
        Message.transform.localPosition = buttonPosition[withButton ? 0 : 1];
    }
}
