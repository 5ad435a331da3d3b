/*
 * Declares an empty panel type; its behavior comes from Panel and attributes.
 */
using UnityEngine;

[President.Views.DontLockGridInput]
[President.Views.DontUseBlur]
public class PanelSelectInvokeTarget : Panel
{
}
