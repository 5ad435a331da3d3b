/*
 * Keeps exactly one of two lights active: the right one when isRight is true, otherwise the left.
 */
using UnityEngine;
using President.Models;

namespace President.UI
{
	public class CharacterLightManager : SingletonBehaviour<CharacterLightManager>
	{
		[SerializeField]
		GameObject leftLight;

		[SerializeField]
		GameObject rightLight;
	
		public void Set(bool isRight){
			leftLight.SetActive(!isRight);
			rightLight.SetActive(isRight);
		}
	}
}
