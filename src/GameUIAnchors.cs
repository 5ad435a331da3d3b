/*
 * Holds eight serialized tk2dCameraAnchor references, one per screen position, exposes each
 * through a read-only property, and points all eight at a single camera when SetupCamera is
 * called.
 */
using UnityEngine;

/// <summary>
/// tk2dCameraAnchorを子に持つオブジェクトのアタッチ用クラス
/// メンバ変数Tranformの値を参照するユーザーがいるので、tk2dAnchorではなくtk2dCameraAnchorに
/// </summary>
[System.Serializable]
public class GameUIAnchors : MonoBehaviour
{
	[SerializeField] private tk2dCameraAnchor leftTop;
	[SerializeField] private tk2dCameraAnchor top;
	[SerializeField] private tk2dCameraAnchor left;
	[SerializeField] private tk2dCameraAnchor center;
	[SerializeField] private tk2dCameraAnchor right;
	[SerializeField] private tk2dCameraAnchor leftBottom;
	[SerializeField] private tk2dCameraAnchor bottom;
	[SerializeField] private tk2dCameraAnchor rightBottom;
	
	public tk2dCameraAnchor LeftTop{ get{ return this.leftTop; } }
	public tk2dCameraAnchor Top{ get{ return this.top; } }
	public tk2dCameraAnchor Left{ get{ return this.left; } }
	public tk2dCameraAnchor Center{ get{ return this.center; } }
	public tk2dCameraAnchor Right{ get{ return this.right; } }
	public tk2dCameraAnchor LeftBottom{ get{ return this.leftBottom; } }
	public tk2dCameraAnchor Bottom{ get{ return this.bottom; } }
	public tk2dCameraAnchor RightBottom{ get{ return this.rightBottom; } }

	/// <summary>
	/// カメラをセットアップ
	/// Awakeでやると早すぎるので、どこかのタイミングでコール
	/// </summary>
	public void SetupCamera( Camera camera )
	{
		// Every anchor field must be assigned in the inspector; an unassigned one throws a
		// NullReferenceException here, and the anchors after it in this list then keep their
		// previous camera.
		this.leftTop.AnchorCamera = camera; 
		this.top.AnchorCamera = camera;
		this.left.AnchorCamera = camera;
		this.center.AnchorCamera = camera;
		this.right.AnchorCamera = camera;
		this.leftBottom.AnchorCamera = camera;
		this.bottom.AnchorCamera = camera;
		this.rightBottom.AnchorCamera = camera;
	}
}
