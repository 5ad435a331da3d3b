/*
 * Spawns m_num mobs of def m_mobId at the building given to CreateStart, one per m_interval
 * seconds. CreateStart must run first, because the coroutine adds each mob through MobController
 * with m_building.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President;
using President.Models;
using President.Models.Defs;

namespace President.Common.SkillFX{
	public class CreateMob : MonoBehaviour {

		[SerializeField]
		protected int m_mobId;
		[SerializeField]
		protected float m_interval;
		[SerializeField]
		protected int m_num;

		BuildingModel m_building;

		public void CreateStart(BuildingModel b){
			m_building = b;
			StartCoroutine(Create());
		}
		
		IEnumerator Create(){
			for(int i=0; i<m_num; i++){
				MobController mobCtrl = global::Singleton<MobController>.Instance;
				var mobDefs = new List<MobDef>();
				mobDefs.Add(Def<MobDef>.Get(m_mobId));
				mobCtrl.AddMob(mobDefs,m_building);
				// The wait comes after each spawn, so the first mob appears at once and a final
				// wait ends the coroutine.
				yield return new WaitForSeconds(m_interval);
			}
		}
	}
}
