/*
 * Pairs the worker a balloon targets with the sprite it displays.
 */
using UnityEngine;

public class Balloon : MonoBehaviour {

	public Worker		Receiver;		//	対象となるStaff
	public tk2dBaseSprite	Sprite;			//	表示するテクスチャ

	//	Button押下時呼び出し
	public void OnClick()
	{
	}
}
