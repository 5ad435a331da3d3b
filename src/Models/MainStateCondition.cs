/*
 * Condition of type MAIN_STATE that checks which state the Main instance is currently in. The
 * required state key holds a bare class name. GetCurrentValue resolves that name inside the
 * President.App.MainStates namespace and compares it with the runtime type of the current state.
 */
using President.App;
using President.App.MainStates;

namespace President.Models
{
	[StaticSerializable, SubClass(ConditionType.MAIN_STATE)]
	public class MainStateCondition : TargetUserCondtion, IStaticSerializable
	{
		[SerializableField("state")]protected string m_name;

		static new DicKey __m_name = new DicKey("state");
		static new DicKey __id = new DicKey("id");
		static new DicKey __m_value = new DicKey("value");
		static new DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
			IDeserializationRoot elem = null;
			elem = dic.Push(__m_name);
			// A plain string node is taken directly; any other node goes through the general
			// deserializer for string.
			m_name = !elem.isString ? (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), elem) : elem.stringValue;
			dic.Pop();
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

		public string name
		{
			get
			{
				return m_name;
			}
		}

		public override string GetDescription ()
		{
			return string.Empty;
		}

		public override SpriteRepresentation GetIcon ()
		{
			return SpriteRepresentation.UI ("CB_UI_Icon_Present01_A_001");
		}

		public override int GetCurrentValue (UserModel user)
		{
			var type = TypeExtensions.GetType("President.App.MainStates." + name);
			var state = Main.Instance.GetCurrentState ();
			// The comparison is of exact types, so a subclass of the named state does not match,
			// and the result is 1 or 0 rather than value. Example: a state name of Foo looks up
			// President.App.MainStates.Foo.
			return (state.GetType () != type) ? 0 : 1;
		}
	}
}
