/*
 * Mission conditions that count production events at buildings. ProductCondition holds two
 * optional filters, a building definition and a product item definition, and exposes them through
 * null-safe properties. CanProgress accepts an event only from a BuildingModel that matches every
 * filter that is set, then hands it to the base check. CreateProductCondition and
 * CompleteProductCondition differ only in their type tag and description text, and each
 * deserializes the shared filter fields itself, since ProductCondition carries no static
 * deserializer of its own. GetCurrentValue is fixed at 0, so progress comes only through
 * CanProgress.
 */
using UnityEngine;

namespace President.Models
{
	public class ProductCondition : TargetUserCondtion
	{
		/// <summary>
		/// Either filter may be null, which means any building or any item is accepted.
		/// </summary>
		[SerializableField("buildingId"), Optional]		protected Def<Defs.BuildingDef>.Ref m_building;
		[SerializableField("buildingProductItemId"), Optional]		protected Def<Defs.BuildingProductItemDef>.Ref m_item;

		public Defs.BuildingDef building
		{
			get
			{
				return m_building == null ? null : m_building.Value;
			}
		}
		
		public Defs.BuildingProductItemDef item
		{
			get
			{
				return m_item == null ? null : m_item.Value;
			}
		}
		
		public override string GetDescription ()
		{
			return string.Empty;
		}
		
		public override SpriteRepresentation GetIcon ()
		{
			// An item filter takes precedence over a building filter for the icon; with neither
			// set, the icon is null.
			var icon = (SpriteRepresentation)null;
			
			if(item != null)
				icon = item.item.icon;
			else if(building != null)
				icon = building.icon;
			
			return icon;
		}
		
		public override bool CanProgress(object param)
		{
			// Anything other than a BuildingModel, including null, is rejected before the base
			// check runs.
			if (param is BuildingModel)
			{
				BuildingModel model = param as BuildingModel;
				// A filter rejects only when it is set and differs: the building is compared with
				// the model's def, and the item with the first entry of the model's productItem.
				// With both filters null, every BuildingModel reaches the base check.
				if ((building != null && building != model.def)
				    || (item != null && item != model.productItem.GetItem(0))) {
					return false;
				}
				                                    
			}
			else {
				return false;
			}
			
			return base.CanProgress (param);
		}

		public override int GetCurrentValue (UserModel user)
		{
			return 0;
		}

	}

	[StaticSerializable, SubClass(ConditionType.CREATE_PRODUCT)]
	public class CreateProductCondition : ProductCondition, IStaticSerializable
	{
		static new DicKey __m_building = new DicKey("buildingId");
		static new DicKey __m_item = new DicKey("buildingProductItemId");
		static new DicKey __id = new DicKey("id");
		static new DicKey __m_value = new DicKey("value");
		static new DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
			IDeserializationRoot elem = null;
			if(dic.TryPush(__m_building)) {
				elem = dic;
				// A null node clears the reference rather than creating one; a numeric id is
				// wrapped in XorInt with the context before it is turned into a reference.
				m_building = !elem.isNull ? new Def<Defs.BuildingDef>.Ref(new XorInt(elem.intValue, ctx)) : null;
				dic.Pop();
			}
			if(dic.TryPush(__m_item)) {
				elem = dic;
				m_item = !elem.isNull ? new Def<Defs.BuildingProductItemDef>.Ref(new XorInt(elem.intValue, ctx)) : null;
				dic.Pop();
			}
			if(dic.TryPush(__id)) {
				elem = dic;
				id = elem.intValue;
				dic.Pop();
			}
			if(dic.TryPush(__m_value)) {
				elem = dic;
				m_value = new XorInt(elem.intValue, ctx);
				dic.Pop();
			}
			if(dic.TryPush(__incrementable)) {
				elem = dic;
				incrementable = elem.boolValue;
				dic.Pop();
			}
		}

		public override string GetDescription ()
		{
			// There are four texts, chosen by which filters are set; each includes the target
			// value, plus the building or item names for whichever filters exist. Example: no
			// building filter with an item filter gives the with-product text.
			var description = string.Empty;
			
			if (building == null)
			{
				description = item != null ? 
					string.Format(GameString.GetString (Message.Common_msg.MISSION_TRIGGER_CREATE_PRODUCT_WITH_PRODUCT), item.item.name, GetTargetValue ()) :
						string.Format (GameString.GetString (Message.Common_msg.MISSION_TRIGGER_CREATE_PRODUCT_ANY), GetTargetValue ());
			}
			else
			{
				description = item != null ? 
					string.Format(GameString.GetString (Message.Common_msg.MISSION_TRIGGER_CREATE_PRODUCT_WITH_BUILDING_AND_PRODUCT), building.name, item.item.name, GetTargetValue ()) :
						string.Format (GameString.GetString (Message.Common_msg.MISSION_TRIGGER_CREATE_PRODUCT_WITH_BUILDING), building.name, GetTargetValue ());
			}		
			
			return description;
		}
	}
	
	[StaticSerializable, SubClass(ConditionType.COMPLETE_PRODUCT)]
	public class CompleteProductCondition : ProductCondition, IStaticSerializable
	{
		static new DicKey __m_building = new DicKey("buildingId");
		static new DicKey __m_item = new DicKey("buildingProductItemId");
		static new DicKey __id = new DicKey("id");
		static new DicKey __m_value = new DicKey("value");
		static new DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
			IDeserializationRoot elem = null;
			if(dic.TryPush(__m_building)) {
				elem = dic;
				m_building = !elem.isNull ? new Def<Defs.BuildingDef>.Ref(new XorInt(elem.intValue, ctx)) : null;
				dic.Pop();
			}
			if(dic.TryPush(__m_item)) {
				elem = dic;
				m_item = !elem.isNull ? new Def<Defs.BuildingProductItemDef>.Ref(new XorInt(elem.intValue, ctx)) : null;
				dic.Pop();
			}
			if(dic.TryPush(__id)) {
				elem = dic;
				id = elem.intValue;
				dic.Pop();
			}
			if(dic.TryPush(__m_value)) {
				elem = dic;
				m_value = new XorInt(elem.intValue, ctx);
				dic.Pop();
			}
			if(dic.TryPush(__incrementable)) {
				elem = dic;
				incrementable = elem.boolValue;
				dic.Pop();
			}
		}

		public override string GetDescription ()
		{
			// These are the same four cases as in CreateProductCondition, but each formatted text
			// is passed through AddPlural with the target value.
			var description = string.Empty;
			
			if (building == null)
			{
				description = item != null ? 
					string.Format (GameString.GetString (Message.Common_msg.MISSION_TRIGGER_COMPLETE_PRODUCT_WITH_PRODUCT), item.item.name, GetTargetValue ()).AddPlural(GetTargetValue (), string.Empty) :
						string.Format (GameString.GetString (Message.Common_msg.MISSION_TRIGGER_COMPLETE_PRODUCT_ANY), GetTargetValue ()).AddPlural(GetTargetValue (), string.Empty);
			}
			else
			{
				description = item != null ? 
					string.Format (GameString.GetString (Message.Common_msg.MISSION_TRIGGER_COMPLETE_PRODUCT_WITH_BUILDING_AND_PRODUCT), building.name , item.item.name, GetTargetValue ()).AddPlural(GetTargetValue (), string.Empty) :
						string.Format (GameString.GetString (Message.Common_msg.MISSION_TRIGGER_COMPLETE_PRODUCT_WITH_BUILDING), building.name, GetTargetValue ()).AddPlural(GetTargetValue (), string.Empty);
			}		
			
			return description;
		}
	}
}
