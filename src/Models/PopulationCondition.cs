/*
 * Condition of type POPULATION that compares the user's population, taken as a percentage of
 * capacity, against optional bounds. Each bound defaults to -1, meaning unset, and is replaced
 * only when its key is present. GetCurrentValue returns 1 or 0, not value, and checks under first,
 * then over, then equal.
 */
namespace President.Models
{
	[StaticSerializable, SubClass(ConditionType.POPULATION)]
	public class PopulationCondition : TargetUserCondtion, IStaticSerializable
	{		
		[SerializableField("under", "未満"), Optional]
		protected XorInt m_under = -1;
		
		[SerializableField("over", "より大きい"), Optional]
		protected XorInt m_over = -1;
		
		[SerializableField("equal", "イコール"), Optional]
		protected XorInt m_equal = -1;
		
		
		static new DicKey __m_under = new DicKey("under");
		static new DicKey __m_over = new DicKey("over");
		static new DicKey __m_equal = new DicKey("equal");
		static new DicKey __id = new DicKey("id");
		static new DicKey __m_value = new DicKey("value");
		static new DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
			IDeserializationRoot elem = null;
			if(dic.TryPush(__m_under)) {
				elem = dic;
				m_under = new XorInt(elem.intValue, ctx);
				dic.Pop();
			}
			if(dic.TryPush(__m_over)) {
				elem = dic;
				m_over = new XorInt(elem.intValue, ctx);
				dic.Pop();
			}
			if(dic.TryPush(__m_equal)) {
				elem = dic;
				m_equal = new XorInt(elem.intValue, ctx);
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
			return GameString.GetString(Message.Common_msg.MISSION_TRIGGER_SURPRISE);
		}
		
		public override SpriteRepresentation GetIcon ()
		{
			return SpriteRepresentation.UI ("CB_UI_Icon_Traveler_A_001");
		}
		
		public override int GetCurrentValue (UserModel user)
		{
			// The percentage of capacity filled: 30 people in a capacity of 120 gives 25. A
			// capacity of 0 makes the float division give Infinity, or NaN when there are also 0
			// people.
			float rate = (((float)user.population.currentPeople / (float)user.population.peopleCapacity ) * 100);
			
			if(m_under != -1)
			{
				// With both bounds set, the rate must lie strictly between them: over 20 and under
				// 50 give 1 for a rate of 25, and 0 for a rate of 20 or 50.
				if(m_over != -1
				   && !isOver(rate))
					return 0;
				
				return isUnder(rate) ? 1 : 0;
			}
			
			if(m_over != -1)
			{
				if(m_under != -1
				   && !isUnder(rate))
					return 0;
				
				return isOver(rate) ? 1 : 0;
			}
			
			if(m_equal != -1)
				return m_equal == rate ? 1 : 0;
			
			return 0;
		}


		private bool isOver(float rate)
		{
			return m_over < rate;
		}
		
		private bool isUnder(float rate)
		{
			return m_under > rate;
		}
	}
}
