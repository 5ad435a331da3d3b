using UnityEngine;

namespace President.Grid
{
	/// <summary>Coins springing from a building when they are collected.</summary>
	public class RewardEffectController : BuildingHandler
	{
		public override bool DispatchMultiple()
		{
			return true;
		}

		/// <summary>
		/// Shoots count coins from the building; toUI sends them to the coin counter, otherwise
		/// they scatter on the spot. sound plays the coin sound.
		/// </summary>
		public void ShotCoinEffect(bool toUI, int count, bool sound)
		{
			var stars = ExpStarController.Instance;
			if (stars != null && count > 0)
			{
				if (toUI)
				{
					stars.AddCoinUIStar(building.balloonRoot, count, null);
				}
				else
				{
					stars.AddCoinStarSpot(building.balloonRoot.position, count);
				}
			}
			if (sound && facade.isSEPermitted)
			{
				Singleton<SoundManager>.Instance.PlaySE("022_tap_coin_get");
			}
		}

		protected override void OnReleaseImpl()
		{
		}
	}
}
