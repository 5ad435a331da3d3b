/*
 * Plays tap and collection feedback on a building: a sound, the building's tap effect, and a
 * floating price text.
 */
using UnityEngine;

using President.Models;

namespace President.Grid
{
	public class CoinEffectController : BuildingHandler
	{
		public override bool DispatchMultiple()
		{
			return true;
		}
		
		public void PriceTextEffect(PriceModel price)
		{
			Rect spriteRect = building.spriteRect;
			// The text starts at the sprite's centre plus 40 units up and 100 toward the camera;
			// for example, a 100x80 sprite gives (50, 80, -100).
			var pos = new Vector3(spriteRect.width / 2.0f, spriteRect.height / 2.0f + 40.0f, -100.0f);
			Singleton<CollectCoinEffect>.I.Shot(transform.position + pos, price);
		}

		public void CoinTextEffect(int value)
		{
			// A coin amount becomes a PriceModel with only its first component set; the other two
			// are 0.
			PriceTextEffect(new PriceModel(value, 0, 0));
		}

		public void RequestEffect(int value)
		{
			// RequestEffect plays the coin sound, then the building's tap effect, then the coin
			// text.
			Singleton<SoundManager>.Instance.PlaySE("022_tap_coin_get");
			building.StartTapEffect();
			CoinTextEffect(value);
		}

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			switch(evt.type)
			{
			case BuildingModel.EventType.COLLECTEDITEM:
				{
					// Only COLLECTEDITEM events produce a sound here; every other event type is
					// ignored.
					Singleton<SoundManager>.Instance.PlaySE("024_tap_item_get");
				}
				break;
			}
		}

		protected override void OnReleaseImpl()
		{
		}
	}
}
