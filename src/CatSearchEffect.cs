/*
 * Lets other code show or hide the serialized search label object.
 */
using UnityEngine;

using President.Models;

using President.Models.Skills;

public class CatSearchEffect : MonoBehaviour {
	
	[SerializeField]
	private GameObject searchLabel;

	public void SetActiveSearchLabel(bool active)
	{
		searchLabel.SetActiveWeak(active);
	}
}
