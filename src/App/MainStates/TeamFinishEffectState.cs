/*
 * Ends a team multiplayer match. Without a buyout it goes straight to ResultTeamMultiState; with a
 * buyout it first shows a logo animation. ShowBuyoutEffect waits 1.5 s, places the logo under the
 * UI centre anchor, plays a sound and the animation, then waits for the animation to stop plus 0.5
 * s. LeaveImpl destroys the logo if one was created.
 */
using UnityEngine;
using System.Collections;
using President.Networking;
using President.Views;
using President.Models;
using President.Models.Defs;
using President.ViewModels;

namespace President.App.MainStates
{
	public class TeamFinishEffectState : PlayingState
	{
		private GameObject m_logo;
		
		protected override void EnterImpl()
		{
			if( !Session.current.finishByBuyout ){
				this.Enter<ResultTeamMultiState>();
			}else{
				StartCoroutine (ShowBuyoutEffect());
			}
		}
		
		protected override void LeaveImpl()
		{
            if (m_logo != null)
            {
    			Destroy(m_logo);
             }
		}
		
		public override void OnBack()
		{
		}

	   	IEnumerator ShowBuyoutEffect()
		{
			yield return new WaitForSeconds( 1.5f );
			
			m_logo = Instantiate(Resources.Load("Effects/BuyoutHeadOffice")) as GameObject;
			m_logo.transform.parent = GameUI.Instance.Anchors.Center.transform;
			// Resets the local transform after parenting, so the logo sits at the anchor origin
			// with no rotation and unit scale.
			m_logo.transform.localPosition = new Vector3(0f,0f,0f);
			m_logo.transform.localRotation = Quaternion.identity;
			m_logo.transform.localScale = new Vector3(1f,1f,1f);
			Singleton<SoundManager>.Instance.PlaySE("021_e_pvp_finish");
			
			var animation = m_logo.GetComponent<Animation>();
			
			animation.Play();
			
			while(animation.isPlaying){
				yield return null;
			}
			
			yield return new WaitForSeconds( 0.5f );
			
			this.Enter<ResultTeamMultiState>();
		 }
	}
}
