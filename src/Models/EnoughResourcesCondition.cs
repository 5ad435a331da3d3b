/*
 * Condition met when no building is short of power or water, measured against a fixed target of 1.
 * GetCurrentValue computes the result and also stores the two shortage flags that GetDescription
 * and GetIcon read. Those two methods reflect state only after GetCurrentValue has run. Before
 * that both flags are false, so they report both resources as missing.
 */
using System.Linq;
using System.Xml.Serialization;
using Message;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.ENOUGH_RESOURCES)]
	public class EnoughResourcesCondition : TargetUserCondtion, IStaticSerializable, IPlacementCondition
	{
		/// <summary>
		/// Written only by GetCurrentValue. It is true when no building is short of water.
		/// </summary>
		private bool m_enoughWater;
		private bool m_enoughPower;
		private static DicKey __id = new DicKey("id");
		private static DicKey __m_value = new DicKey("value");
		private static DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot __obj = null;
			if (dic.TryPush(__id))
			{
				__obj = dic;
				this.id = __obj.intValue;
				dic.Pop();
			}
			if (dic.TryPush(__m_value))
			{
				__obj = dic;
				this.m_value = new XorInt(__obj.intValue, ctx);
				dic.Pop();
			}
			if (dic.TryPush(__incrementable))
			{
				__obj = dic;
				this.incrementable = __obj.boolValue;
				dic.Pop();
			}
		}
		public override string GetDescription()
		{
			string text;
			// Both flags false means both facilities are missing, so the text names both.
			if (!this.m_enoughPower && !this.m_enoughWater)
			{
				text = string.Format("給水所、発電所を建てる", new object[0]);
			}
			else if (!this.m_enoughPower)
			{
				text = string.Format("発電所を建てる", new object[0]);
			}
			else if (!this.m_enoughWater)
			{
				text = string.Format("給水所を建てる", new object[0]);
			}
			else
			{
				// Reached only when both resources were sufficient at the last GetCurrentValue
				// call.
				text = string.Format("到達しないはず", new object[0]);
			}
			return text;
		}
		public override SpriteRepresentation GetIcon()
		{
			string icon;
			if (!this.m_enoughPower && !this.m_enoughWater)
			{
				// When both resources are missing, the water icon is used.
				icon = "CB_UI_Icon_Water02_A_001";
			}
			else if (!this.m_enoughPower)
			{
				icon = "CB_UI_Icon_Electric02_A_001";
			}
			else if (!this.m_enoughWater)
			{
				icon = "CB_UI_Icon_Water02_A_001";
			}
			else
			{
				// When both resources are sufficient, the sprite name is empty.
				icon = string.Empty;
			}
			return SpriteRepresentation.UI(icon);
		}
		public override int GetTargetValue()
		{
			return 1;
		}
		public override int GetCurrentValue(UserModel user)
		{
			// These checks cover all short buildings, while GetTarget looks only at road-connected
			// ones.
			this.m_enoughPower = !user.buildings.GetShortPowerBuildings().Any<BuildingModel>();
			this.m_enoughWater = !user.buildings.GetShortWaterBuildings().Any<BuildingModel>();
			if (!this.m_enoughWater || !this.m_enoughPower)
			{
				return 0;
			}
			return 1;
		}
		public BuildingModel GetTarget(UserModel user)
		{
			// Prefers a building short of power and falls back to one short of water. The result
			// is null when neither exists.
			return user.buildings.GetShortPowerConnectedToRoadBuildings().FirstOrDefault<BuildingModel>() ?? user.buildings.GetShortWaterConnectedToRoadBuildings().FirstOrDefault<BuildingModel>();
		}
	}
}
