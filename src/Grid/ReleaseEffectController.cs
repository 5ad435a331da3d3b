/*
 * Plays grid effects for releasable buildings when building events arrive. DELETE shows a ground
 * flash and particles on every cell and then deletes the model. DAMAGE spawns a visitor with a
 * tool, runs an HP bar for 2.5 s with input locked, and removes the model when its obstacle HP is
 * gone. One particle system and one HP bar holder, made in Awake, serve every effect.
 */
using UnityEngine;
using System.Collections;
using President.Models;
using President.Models.Defs;
using System.Linq;
using President.Tweening;

namespace President.Grid
{
    public class ReleaseEffectController : BuildingsEventHandler
    {
        [SerializeField]
        private ParticleSystem m_releaseParticle;
        private ParticleSystem m_releaseParticleInstance;
        [SerializeField]
        private HitPointBar m_hitPointBar;
        private PrefabHolder<HitPointBar> m_hpBarInstance;
		private Visitor m_visitor;

        private void Awake()
        {
            m_releaseParticleInstance = (ParticleSystem)Instantiate(m_releaseParticle);
            m_releaseParticleInstance.transform.parent = transform;

            // create instance
            m_hpBarInstance = new PrefabHolder<HitPointBar>(m_hitPointBar,
                (HitPointBar instance) =>
                {
                    // N.O.P.
                });
        }

        private IEnumerator DamageEffect(BuildingModel model)
        {
			var building = GridFacade.Instance.Retrieve(model);
			
            // The tool asset and the visitor's damage state both come from the first delete item
            // listed for this def.
            var deleteItem = BuildingDeleteItemDef.GetBuilding(model.def).FirstOrDefault().Reference;
			
			GridInput.Instance.Lock();

			// The visitor stands at the mean x of the building's cells, 0.7 beyond the largest y;
			// e.g. cells x 3 to 4 and y 5 to 6 give (3.5, 6.7).
			float posX = model.GetArea().Average(grid => grid.x);
			float posY = model.GetArea().Max(grid => grid.y);
			var pos = GridFacade.GridToWorld(new Vector2(posX, posY + 0.7f));
			
			// Visitor creation finishes in a callback, so the wait below polls until m_visitor is
			// set.
			Visitor.Create(Session.current.user.passport, (v, holder, e) => 
				{
					v.AddAttachment("MapCharacter", deleteItem.Value.damageToolAssetName, Visitor.RightHandPath, obj => {});
                    m_visitor = v;
                    m_visitor.transform.position = pos;
                    m_visitor.transform.localRotation = Quaternion.identity;
                    m_visitor.transform.Rotate(-30, 0, 0);
                    m_visitor.transform.Rotate(0, 135, 0);
					m_visitor.stateManager.Enter<VisitorDamageToObstacle>(x => x.SetUp(deleteItem));
				});
			
			yield return UnityUtils.WaitUntil(this, ()=> m_visitor != null);

			GridCamera.Instance.MoveTo(pos, 1, President.Tweening.Methods.easeOutQuad);
			
            // setup HP bar
            m_hpBarInstance.SetActive(true);

            m_hpBarInstance.instance.transform.parent = building.balloonRoot;
            m_hpBarInstance.instance.transform.localPosition = new Vector3(0f, 50f, -100f);
            m_hpBarInstance.instance.Color = new Color(1f, 0.6f, 0f);
			
			// Animating
			float effectTimeSpan = 2.5f;
			float curTime = 0;
			while(curTime <= effectTimeSpan)
			{
				// The shown HP goes from prevObstacleHp to obstacleHp, running a tenth ahead and
				// rounded up; e.g. from 10 to 4 at half time, t 0.6 gives 6.4, shown as 7.
				var curHp = Mathf.CeilToInt(Mathf.Lerp(model.prevObstacleHp, model.obstacleHp, (curTime/effectTimeSpan)+0.1f));
				string text = string.Format("{0}/{1}", curHp, model.obstacleMaxHp);
				m_hpBarInstance.instance.UpdateText(text);
			
				m_hpBarInstance.instance.Total = effectTimeSpan;
				// The bar drains over the same 2.5 s regardless of the HP values.
				m_hpBarInstance.instance.Current = effectTimeSpan - curTime;
				m_hpBarInstance.instance.UpdateProgress();
				yield return null;

				curTime += Time.deltaTime;
			}
			
			Destroy(m_visitor.gameObject);

			// when complete
			if (model.obstacleHp <= 0)
			{
				Session.current.user.buildings.Remove(model);
			}

			GridInput.Instance.Unlock();
				
		}

        private void RelaseEffect(BuildingModel model)
		{
			// For EffectManager handling delegation.
			foreach(var grid in model.GetArea())
			{
				var pos = GridFacade.GridToWorld(grid);
                StartCoroutine(Emit(pos, grid));
			}
		}

        // Delegates handling
		private IEnumerator Emit(Vector3 pos, Vector2 gridPos)
		{
			// For each cell, the ground fades in to alpha 0.7 over 0.2 s, ten particles burst at
			// random offsets with upward speed 16 to 96 and lifetime 2.4 to 3.2 s, then the ground
			// fades out over 1.5 s and is discarded.
			var gf = facade.effects.Acquire<GroundEffect>(GridEffects.Type.GROUND_EFFECT_FOR_EXTEND);

			gf.Set(gridPos, GridEffect.Rotation.NONE);
			yield return this.Tween01().OnUpdate((float x)=>
			{
				gf.color = Color.Lerp(new Color(1,1,1,0f), new Color(1,1,1,0.7f) , x);
			})
				.Duration(0.2f)
				.Curve(President.Tweening.Methods.easeInOutQuad)
				.Invoke().instruction;

			for(var i=0; i<10; i+=1)
			{
				var offset = new Vector3(Random.Range(-40f, 40f), Random.Range(-20f, 40f), 0);
				m_releaseParticleInstance.Emit(pos + offset, Vector3.up * Random.Range(16f, 96f), Random.Range(2.4f, 46f), Random.Range(2.4f, 3.2f), Color.white);
			}
		
			yield return this.Tween01().OnUpdate((float x)=>
			{
				gf.color = Color.Lerp(new Color(1,1,1,0.7f), new Color(1,1,1,0f) , x);
			})
				.Duration(1.5f)
				.Curve(President.Tweening.Methods.easeInOutQuad)
				.Invoke().instruction;
			
			facade.effects.RequestDiscard(gf);
			facade.effects.CommitDiscard();

			yield break;
		}

        public override void HandleEvent(President.Models.Buildings.Event evt)
        {
            if (evt.type == President.Models.Buildings.EventType.DELETE)
            {
                if (evt.model.def.isReleasable)
                {
                    // The cell list is read before Delete, so the running effects do not depend on
                    // the model afterwards.
                    RelaseEffect(evt.model);
                    evt.model.Delete();
                    evt.model.PurgeInsufficients();
                    Session.current.user.missions.RemoveObstacle(evt.model.def);
                }
            }
            else if (evt.type == President.Models.Buildings.EventType.DAMAGE)
            {
                if (evt.model.def.isReleasable)
                {
			        StartCoroutine(DamageEffect(evt.model));
                }
            }
        }
    }
}
