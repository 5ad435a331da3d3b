/*
 * Base class for battle sub-panels, each of which animates its own Show and Hide.
 */
using UnityEngine;
public abstract class BattleMiniPanel : MonoBehaviour
{
    public abstract void Show();
    public abstract void Hide();
}
