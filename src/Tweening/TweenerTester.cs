/*
 * Draws one button per distinct tween group under the scene's Panel; clicking a button restarts
 * every tweener in that group.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Tweening {
	public class TweenerTester : MonoBehaviour {
		
		Panel m_panel;
		
		void Awake() {
			m_panel = (Panel)FindObjectOfType(typeof(Panel));
		}
		
		void OnGUI() {
			// The set is rebuilt on each GUI pass, so groups shared by several tweeners still get
			// a single button.
			var set = new HashSet<int>();
			foreach (var t in m_panel.GetComponentsInChildren<Tweener>()) {
				set.Add(t.group);
			}
			
			foreach (var group in set) {
				if (GUILayout.Button(group.ToString())) {
					m_panel.PlayTween(group);
				}
			}
		}
	}
}
