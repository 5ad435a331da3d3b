/*
 * Fades an alert's text to transparent over a set time while sliding it along z, then destroys it.
 * Start captures the colour and position that every OnUpdateFade frame recomputes from.
 */
#region

using UnityEngine;

#endregion

public class AlertMessage : MonoBehaviour
{
    [SerializeField]
    private TextMeshHelper textMeshHelper;

    private Vector3 defaultPosition;

    [SerializeField]
    private float time = 2.0f;

    private Color defaultColor = Color.white;

    public void Start()
    {
        if (textMeshHelper != null)
        {
            defaultColor = textMeshHelper.textMesh.color;
        }
        defaultPosition = transform.position;
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", time, "easetype", iTween.EaseType.easeInQuint, "onupdate", "OnUpdateFade", "oncomplete", "OnHide"));
    }

    private void OnUpdateFade(float value)
    {
        textMeshHelper.SetColor(new Color(defaultColor.r, defaultColor.g, defaultColor.b, defaultColor.a * value));
        // At value 1 the text sits 150 units toward negative z. It returns to its starting
        // position as value falls to 0.
        transform.position = defaultPosition + new Vector3(0, 0, -value * 150);
    }

    private void OnHide()
    {
        Destroy(gameObject);
    }
}
