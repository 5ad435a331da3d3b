using UnityEngine;
using President;
using President.Views;

/// <summary>
/// tk2dCameraAnchor で生成したゲームオブジェクトに対する挙動が2種類ないため
/// 仕方なくスクリプトを用意。
/// </summary>
public class SetAnchorUICamera : MonoBehaviour
{
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// エディタ上でやると遅かったのでスクリプトで頑張る
		tk2dCameraAnchor anchor = this.GetComponent<tk2dCameraAnchor>();
		if(anchor != null)
		{
			// Assigns the camera at runtime; nothing happens when the object has no
			// tk2dCameraAnchor.
			anchor.AnchorCamera = President.SingletonBehaviour<DisplayManager>.Instance.UICamera;
		}
	}
}
