/*
 * Shows a coin sprite chosen by a building's collect status, and keeps the particle emitter
 * running only while that status is COMPLETE; the Animator is exposed through anim for other code
 * to drive.
 */
using UnityEngine;
using President.Models.Defs;
using President.Models;

namespace President.Grid
{
    public class CoinIconController : MonoBehaviour
    {
		[SerializeField]
		private tk2dSprite coinSprite;
		
		[SerializeField]
		private ParticleSystem emitter;

        [SerializeField]
        private Animator m_animator;
    
        public Animator anim { get { return m_animator; } }

        public void SetCoinIcon(BuildingModel.CollectStatus status, bool active)
        {
			if(status != BuildingModel.CollectStatus.HIDDEN)
			{
				// The sprite name ends in the status's integer value padded to three digits, e.g.
				// a value of 2 gives a suffix of 002.
				var name = string.Format("CB_UI_Icon_Coin03_A_{0:D3}", (int)status);
	            coinSprite.SetSprite(name);
				if(status == BuildingModel.CollectStatus.COMPLETE)
				{
					emitter.enableEmission = true;
				}
				else
				{
					emitter.enableEmission = false;
					// Clear removes particles already alive, so the effect vanishes at once
					// instead of playing out their lifetime.
					emitter.Clear();
				}
			}
			else
			{
				emitter.enableEmission = false;
				emitter.Clear();
			}
		}
	}
}
