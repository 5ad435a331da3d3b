/*
 * Extends the shop event with capture data: a maximum capture count, capture targets that each
 * pair a mob with an appearance rate, and the building parameters that trigger the event.
 * isTrigger checks one building parameter against that trigger list by id.
 */
using President.Models.Defs;
using President.Networking;
using System.Collections.Generic;
using System.Linq;

namespace President.Models {
    [SubClass(EventType.CAPTURE)]
    public class CaptureEventModel : ShopEventModel, IHasEventTriggerBuilding {

        [SerializableField("captureMaxNum")]
        protected XorInt m_captureMaxNum;
        public int captureMaxNum { get { return this.m_captureMaxNum; } }
        /// <summary>
        /// Not serialized, so its value comes only from callers through the setter.
        /// </summary>
        public int capteredNum { get; set; }

        [SerializableField("captureTargets")]
        protected List<CaptureTargetModel> m_captureTargets;
        public List<CaptureTargetModel> targets { get { return m_captureTargets; } }

        [SerializableField("triggerBuildingParamaIds")]
        protected List<Def<BuildingParameterDef>.Ref> m_triggerBuildingParams;
        public List<Def<BuildingParameterDef>.Ref> triggerBuildingParams { get { return m_triggerBuildingParams; } }

        public bool isTrigger(BuildingParameterDef param) {
            // Compares ids only; if the trigger list is null, Any throws.
            return m_triggerBuildingParams.Any(p => p.id == param.id);
        }

    }

    public class CaptureTargetModel {
        [SerializableField("id")]
        protected XorInt m_id;
        public int id { get { return this.m_id; } }

        [SerializableField("mobId")]
        protected Def<MobDef>.Ref m_mob;
        /// <summary>
        /// Resolves the mob reference each time it is read.
        /// </summary>
        public MobDef mob { get { return m_mob.Value; } }

        [SerializableField("appearanceRate")]
        protected XorInt m_rate;
        public int rate { get { return this.m_rate; } }
    }
}
