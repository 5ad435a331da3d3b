/*
 * When the screen is larger than the camera's native extents, shifts an object outward toward its
 * anchored edge by a weighted share of the extra space. Start computes the offset once, and Move
 * applies it in the anchor's direction.
 */
using UnityEngine;

public class WeightedAnchor : MonoBehaviour
{
    [SerializeField]
    private tk2dBaseSprite.Anchor m_anchor;
    [SerializeField]
    private Vector2 m_weight = new Vector2(0.5f, 0.5f);

    void Start()
    {
        // Takes half the surplus on each side. A screen 1136 wide over a native width of 960 gives
        // 88, which weight 0.5 scales to 44.
        float extraWidth = (tk2dCamera.Instance.ScreenExtents.width - tk2dCamera.Instance.NativeScreenExtents.width) / 2f;
        float extraHeight = (tk2dCamera.Instance.ScreenExtents.height - tk2dCamera.Instance.NativeScreenExtents.height) / 2f;
        Move(new Vector2(m_weight.x * extraWidth, m_weight.y * extraHeight));
    }

    private void Move(Vector2 offset)
    {
        float x = 0f;
        float y = 0f;

        // MiddleCenter and any anchor not listed leave x and y at zero, so the object stays put.
        // Center-column anchors move only vertically, and middle-row anchors move only
        // horizontally.
        switch (m_anchor)
        {
            case tk2dBaseSprite.Anchor.UpperLeft:
                x = -offset.x;
                y = offset.y;
                break;
            case tk2dBaseSprite.Anchor.UpperCenter:
                y = offset.y;
                break;
            case tk2dBaseSprite.Anchor.UpperRight:
                x = offset.x;
                y = offset.y;
                break;
            case tk2dBaseSprite.Anchor.MiddleLeft:
                x = -offset.x;
                break;
            case tk2dBaseSprite.Anchor.MiddleRight:
                x = offset.x;
                break;
            case tk2dBaseSprite.Anchor.LowerLeft:
                x = -offset.x;
                y = -offset.y;
                break;
            case tk2dBaseSprite.Anchor.LowerCenter:
                y = -offset.y;
                break;
            case tk2dBaseSprite.Anchor.LowerRight:
                x = offset.x;
                y = -offset.y;
                break;
        }

        transform.Translate(x, y, 0f);
    }
}
