/*
 * Plays building celebration effects: completion, promotion or rank-up, item collection and tap
 * particles, together with their sounds. OnUpdateBuilding handles promotion events, and the public
 * Shot methods can be called directly. Each spawned object is parented to this building and handed
 * to _Destroy with a delay of 3 or 5 seconds.
 */
using System;
using UnityEngine;

using President.Models;

namespace President.Grid
{
	public class CompleteEffectController : BuildingHandler
	{
		/// <summary>
		/// Prefabs for the spawned effects; the leaf and rock prefabs are used only by
		/// ShotTapEffect.
		/// </summary>
		[Serializable]
		public class Params
		{
			[SerializeField]
			public GameObject completeEffectPrefab;
            public GameObject leafEffectPrefab;
            public GameObject rockEffectPrefab;
		}

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			base.OnUpdateBuilding(evt);
			switch (evt.type)
			{
				case BuildingModel.EventType.PROMOTION_START:
                    BuildingModel bm = building.buildingModel;
                    // The promotion-start sound plays only when the current session user owns the
                    // building.
                    if (bm != null && Session.current.user.IsSameUser(bm.user))
                    {
                        PlayPromoteSE();
                    }
                    break;
				case BuildingModel.EventType.PROMOTION_COMPLETE:
				case BuildingModel.EventType.RANKUP:
					// The event's first parameter is a bool. Passing true shows the level-up logo,
					// and false shows the upgrade logo.
					ShotPromote(evt.GetParameterAt<bool>(0));
					break;
			}
		}

		public void ShotComplete()
		{
			GameObject message = UnityUtils.Instantiate<GameObject>(parameters.completeEffectController.completeEffectPrefab);
			message.transform.parent = this.transform;
			message.transform.localPosition = Vector3.back * 100;
			// Each burst sits 100 units toward the camera and is rotated 270 degrees about X.
			message.transform.localRotation = Quaternion.Euler(270,0,0);
			StartCoroutine( _Destroy( message, 5.0f ) );
			
			Singleton<SoundManager>.Instance.PlaySE("053_e_build_comp_pop");
		}

		/// <summary>
		/// ShotPromote plays the same burst as ShotComplete, plus a logo on the balloon root that
		/// _Destroy receives after 3 seconds.
		/// </summary>
		public void ShotPromote(bool isLevelUp)
		{
			GameObject message = UnityUtils.Instantiate<GameObject>(parameters.completeEffectController.completeEffectPrefab);
			message.transform.parent = this.transform;
			message.transform.localPosition = Vector3.back * 100;
			message.transform.localRotation = Quaternion.Euler(270,0,0);
			StartCoroutine( _Destroy( message, 5.0f ) );			
			
            GameObject versionUp = null;
            if (isLevelUp == true)
            {
                versionUp = UnityUtils.Instantiate<GameObject>(Resources.Load<GameObject>("Logo/logo_levelup"));
            }
            else
            {
                versionUp = UnityUtils.Instantiate<GameObject>(Resources.Load<GameObject>("Logo/logo_upgrade"));
            }
            versionUp.transform.parent = this.building.balloonRoot;
            versionUp.transform.localPosition = Vector3.back * 100;
            versionUp.transform.localRotation = Quaternion.identity;
            versionUp.transform.localScale = Vector3.one;
            StartCoroutine( _Destroy( versionUp, 3.0f ) );
			// The pop sound plays right after both objects are spawned.
			global::Singleton<SoundManager>.Instance.PlaySE("055_e_build_ex_pop");
		}
		
		/// <summary>
		/// ShotCollectItem is the completion burst with the item-get sound instead.
		/// </summary>
		public void ShotCollectItem()
		{
			GameObject message = UnityUtils.Instantiate<GameObject>(parameters.completeEffectController.completeEffectPrefab);
			message.transform.parent = this.transform;
			message.transform.localPosition = Vector3.back * 100;
			message.transform.localRotation = Quaternion.Euler(270,0,0);
			StartCoroutine( _Destroy( message, 5.0f ) );	
						
			Singleton<SoundManager>.Instance.PlaySE("024_tap_item_get");
		}
		
		public void ShotTapEffect()
		{
			GameObject message = null;
            // Only definition ids 137 and 138 get a tap particle, leaf or rock; other buildings
            // spawn nothing and play no sound. A building model must be attached, because its def
            // is read here.
            if (this.building.buildingModel.def.id == 137)
            {
                message = UnityUtils.Instantiate<GameObject>(parameters.completeEffectController.leafEffectPrefab);
            }
            else if (this.building.buildingModel.def.id == 138)
            {
                message = UnityUtils.Instantiate<GameObject>(parameters.completeEffectController.rockEffectPrefab);
            }
			if(message != null)
			{
				message.transform.parent = this.transform;
				message.transform.localPosition = Vector3.back * 100;
				StartCoroutine( _Destroy( message, 5.0f ) );	
			}
        }

		public void PlayPromoteSE()
		{
			Singleton<SoundManager>.Instance.PlaySE("048_e_build_start");
		}

		protected override void OnReleaseImpl()
		{
		}
	}
}
