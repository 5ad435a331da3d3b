/*
 * Skill with no target that asks HttpManager to create an event panel and passes CreateEventPanel
 * as the callback; that callback's body is empty, so the result is not used.
 */
using UnityEngine;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// ポストログスキル
	/// </summary>
	[SubClass(SkillType.CREATE_EVENTPANEL)]
	[StaticSerializable]
	public class CreateEventPanelSkill : BuildingActiveSkill
	{
		// 発動対象の種類
		public override SkillTargetType skillTargetType
		{
			get { return SkillTargetType.NONE; } 
		}
		// 発動
		public override void Invoke (UserModel user, BuildingModel building)
		{	
			HttpManager.Instance.CreateEventPanel(CreateEventPanel);
				
		}
		
		private void CreateEventPanel(EventPanel actions)
		{	
		}
	}
}
