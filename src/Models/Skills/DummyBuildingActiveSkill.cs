/*
 * Skill for the DUMMY type that reads only a description reference and a cool time, with no skill
 * parameter. Its description is a version error text, and invoking it offers the store page
 * instead of applying an effect.
 */
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.DUMMY)]
	[StaticSerializable]
	public class DummyBuildingActiveSkill : BuildingActiveSkill, IStaticSerializable
	{
		static DicKey __m_DescDef = new DicKey("skillId");
		static DicKey __m_coolTime = new DicKey("coolTime");

		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			// make temp root element.
			IDeserializationRoot tempRoot = null;
			// push temp and parse for each fields.
			tempRoot = dic.Push(__m_DescDef);
			m_DescDef = tempRoot.isNull ? null : new Def<Models.Defs.ActiveSkillDef>.Ref(new XorInt(tempRoot.intValue, ctx));
			dic.Pop();
			tempRoot = dic.Push(__m_coolTime);
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tempRoot);
			dic.Pop();
		}

		public override string GetDescription()
		{
			return GameString.GetString(Message.Common_msg.VERSION_ERROR_ACTIVE_SKILL);
		}

		public override void Invoke(UserModel user, BuildingModel building)
		{
			string message = GameString.GetString(Message.Common_msg.VERSION_ERROR_ACTIVE_SKILL_UPDATE);
			// The confirm action opens the store URL and the cancel action does nothing;
			// PrepareActiveSkill below is called after this call no matter which choice is made.
			GameUI.Instance.ShowConfirmPanel(message, () =>
			{
				UnityEngine.Application.OpenURL(App.Env.StoreUrl);
			}, () =>
			{
				//何もしない
			});
			building.PrepareActiveSkill();
		}
	}
}
