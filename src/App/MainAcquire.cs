/*
 * Loads the "main" scene on wake-up when no Main singleton instance exists yet.
 */
using UnityEngine;

using President.Models;

namespace President.App
{
	public class MainAcquire : MonoBehaviour
	{
		void Awake()
		{
			if (SingletonBehaviour<Main>.Instance == null) {
				Application.LoadLevel ("main");
			}
		}
	}
}
