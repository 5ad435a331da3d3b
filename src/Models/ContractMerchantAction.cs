/*
 * Contracts a merchant as a building skill. The action starts the building's cooldown and adds a
 * ContractMerchantAbilityModel to the session's abilities, running from now until now plus the
 * skill's time. The ability hash is made once, when the action is built, and stored with the
 * action.
 */
using President.Models.Skills;

namespace President.Models
{
    [MultiPlayAction(false)]
    [PresidentAction(ActionType.BuildingSkill_collectCoinCommercialLogout, "商人契約時")]
    public class ContractMerchantAction : SingleTargetAction<BuildingModel>
    {
        /// <summary>
        /// The hash is generated in the constructor and serialized, so every run of this action
        /// gives the ability the same hash.
        /// </summary>
        [SerializableField("abilityHash")]
        protected string m_abilityHash;

        public ContractMerchantAction() {}

        public ContractMerchantAction(BuildingModel building) : base(building)
        {
            m_abilityHash = HashGenerator.defaultGenerator.Generate();
        }
        
        public override bool ExecuteImpl(UserModel user)
        {
            var buildingModel = GetValue(user.buildings);
            // The cast gives null unless the active skill is CollectCoinWhileLogout. Its
            // skillParam.time sets the ability's end time.
            var activeSkill = buildingModel.def.activeSkill as CollectCoinWhileLogout;
            buildingModel.SetActiveSkillCoolTimeStart(TimeProvider.time);
            
            // The ability is active from the execution time until that time plus skillParam.time.
            var ability = new ContractMerchantAbilityModel(
                TimeProvider.time,
                TimeProvider.time.Add(activeSkill.skillParam.time),
                m_abilityHash,
                user
            );
            
            Session.current.abilities.Add(ability);
            
            return true;
        }
    }
    
    static class ContractMerchantActionExtensions
    {
	    public static ContractMerchantAction ContractMerchant(this IHasUserExecutor user, BuildingModel building)
        {
            return user.Execute(new ContractMerchantAction(building));
        }
    }
}
