/*
 * Shows the visual side of a building's defenses when attacker events reach it. A defense event
 * spawns one field-range effect over the building's effect area and emits a skill-invoke event on
 * the session user. That effect is removed once the building can no longer create a defender or
 * ten seconds pass. Report and mine events each load an effect prefab named by the building's
 * matching passive skill and show it above the building for three seconds. Destroy and release
 * both tear down the field effect through DestroyFieldEffect.
 */
using President.Models;
using President.Models.Skills.Passive;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Grid
{
    public class BuildingAttackDefenseController : BuildingHandler
    {
        private FieldRangeEffect m_fieldEffect;
        private GameObject       m_reportEffectInstance;
        private GameObject       m_mineEffectInstance;

        private void OnDestroy()
        {
            DestroyFieldEffect();
        }

        private void SetReportEffect()
        {
            // Unity's overloaded null check treats the instance as null once Destroy has run. So
            // after the previous effect's three seconds are up, a new report effect can appear.
            if (m_reportEffectInstance == null)
            {
                // When several report skills are available, the last one's parameters choose the
                // effect file. With none, nothing is loaded.
                var reportEffectParam = building.buildingModel.availablePassiveSkills.OfType<AttackReportDefenseBuildingPassiveSkill>()
                                                .Select(x => x.GetCustomSkillParam<AttackReportDefenseBuildingPassiveSkill.AttackReportDefenseBuildingSkillParam>())
                                                .LastOrDefault();
                if (reportEffectParam != null)
                {
                    SingletonBehaviour<AssetLoader>.Instance.LoadAsset(
                        AssetLocation.PrefabBundle("Effects", reportEffectParam.effectFileName, LoadingPriority.HIGH),
                        x =>
                        {
                            // Runs when the asset loader finishes, so the field stays null until
                            // the prefab has loaded.
                            m_reportEffectInstance = Instantiate(x.asset) as GameObject;
                            m_reportEffectInstance.transform.parent = building.balloonRoot;
                            m_reportEffectInstance.transform.localPosition = new Vector3(0f, 0f, -10f);
                            Destroy(m_reportEffectInstance, 3f);
                        },
                        "default"
                    );
                }
            }
        }

        private void SetMineEffect()
        {
            if (m_mineEffectInstance == null)
            {
                // Same flow as the report effect, keyed on the mine passive skill.
                var mineEffectParam = building.buildingModel.availablePassiveSkills.OfType<AttackMineDefenseBuildingPassiveSkill>()
                                              .Select(x => x.GetCustomSkillParam<AttackMineDefenseBuildingPassiveSkill.AttackMineDefenseBuildingPassiveSkillParam>())
                                              .LastOrDefault();

                if (mineEffectParam != null)
                {
                    SingletonBehaviour<AssetLoader>.Instance.LoadAsset(
                        AssetLocation.PrefabBundle("Effects", mineEffectParam.effectFileName, LoadingPriority.HIGH),
                        x =>
                        {
                            m_mineEffectInstance = Instantiate(x.asset) as GameObject;
                            m_mineEffectInstance.transform.parent = building.balloonRoot;
                            m_mineEffectInstance.transform.localPosition = new Vector3(0f, 0f, -10f);
                            Destroy(m_mineEffectInstance, 3f);
                        },
                        "default"
                    );
                }
            }
        }

        public void Defense()
        {
            if (m_fieldEffect == null)
            {
                // The effect is created only while none exists, so repeated defense events keep
                // one effect and one erase coroutine.
                m_fieldEffect = ((GameObject)Instantiate(Resources.Load("Common/FieldRangeEffect"))).GetComponent<FieldRangeEffect>();
                m_fieldEffect.Setup(building.buildingModel.GetEffectArea(),
                                    SingletonBehaviour<GridFacade>.Instance.buildingParameters.color.DownEffectColor,
                                    FieldRangeEffect.Type.NEUTRAL);
                m_fieldEffect.UpdateRect(building.buildingModel.GetEffectArea(), building.buildingModel.GetArea());
                StartCoroutine(EraseFieldEffect());
            }

            var skillParam = building.buildingModel.GetDefenseSkillParam();

            // The skill-invoke event is emitted on every defense event, even when the field effect
            // already exists.
            Session.current.user.Emit(UserModel.EventType.SKILL_INVOKE,
                                      new DefenseSkillInvokeContext(building.buildingModel,
                                                                    skillParam.staff));
        }

        private IEnumerator EraseFieldEffect()
        {
            // Waits until canCreateNextDefender turns false, with a ten-second limit passed to
            // UnityUtils.WaitUntilOrTimeout.
            yield return UnityUtils.WaitUntilOrTimeout(this, () => !building.buildingModel.canCreateNextDefender, 10f);
            DestroyFieldEffect();
        }

        private void DestroyFieldEffect()
        {
            if (m_fieldEffect != null)
            {
                Destroy(m_fieldEffect.gameObject);
                // Clearing the field lets the next defense event create a fresh effect.
                m_fieldEffect = null;
            }
        }

        public override void OnUpdateBuilding(BuildingModel.Event evt)
        {
            if (evt.type == BuildingModel.EventType.ATTACKER_DEFENSE)
            {
                Defense();
            }

            if (evt.type == BuildingModel.EventType.ATTACKER_REPORT)
            {
                SetReportEffect();
            }

            if (evt.type == BuildingModel.EventType.ATTACKER_MINE)
            {
                SetMineEffect();
            }
        }

        protected override void OnReleaseImpl()
        {
            OnDestroy();
        }
    }
}
