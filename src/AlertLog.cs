/*
 * Creates short-lived alert text objects as children of this object. AddMessage clones the centred
 * template at this object's position. AddScreenMessage clones the floating template at a screen
 * point mapped through the UI camera, and the world-position overload projects through the grid
 * camera before delegating to it. Each path writes the same text into every child TextMesh and
 * returns the clone, or null when the clone does not cast to AlertMessage.
 */
#region

using President;
using President.Grid;
using President.Tweening;
using UnityEngine;

#endregion

public class AlertLog : Singleton<AlertLog>
{
    public AlertMessage AlertMessage;

    public AlertMessage FloatAlertMessage;

    public void AddMessageWithTween(string message)
    {
        var msg = AddMessage(message);
        msg.GetComponent<TextMesh>().color = Color.green;
        msg.PlayTween(0);
    }

    public AlertMessage AddMessage(string message)
    {
        // 중앙에 뜨는 텍스트
        var objAlert = Instantiate(AlertMessage, transform.position, Quaternion.identity) as AlertMessage;
        if (objAlert == null)
        {
            return null;
        }
        var obj = objAlert.gameObject;
        // Parenting keeps alerts grouped under the log, so they move with it.
        obj.transform.parent = transform;
        var textMeshs = obj.GetComponentsInChildren<TextMesh>();
        foreach (var textMesh in textMeshs)
        {
            textMesh.SetText(message, string.Empty);
        }
        return objAlert;
    }

    public AlertMessage AddMessage(string message, Vector3 world)
    {
        var screen = SingletonBehaviour<GridCamera>.Instance.camera.WorldToScreenPoint(world);
        return AddScreenMessage(message, new Vector2(screen.x, screen.y));
    }

    public AlertMessage AddScreenMessage(string message, Vector2 screen)
    {
        var w = Screen.width / 3f;
        // Keeps the alert's centre inside the middle third of the screen width. On a
        // 900-pixel-wide screen w is 300, so x is clamped to 300..600.
        screen.x = Mathf.Clamp(screen.x, w, Screen.width - w);

        var world = SingletonBehaviour<DisplayManager>.Instance.UICamera.ScreenToWorldPoint(screen);
        world.z = 0;
        var objAlert = Instantiate(FloatAlertMessage, transform.position, Quaternion.identity) as AlertMessage;
        if (objAlert == null)
        {
            return null;
        }

        var obj = objAlert.gameObject;
        obj.transform.parent = transform;
        obj.transform.position = world;
        var textMeshs = obj.GetComponentsInChildren<TextMesh>();
        foreach (var textMesh in textMeshs)
        {
            textMesh.SetText(message, string.Empty);
        }
        return objAlert;
    }
}
