/*
 * Tutorial step that moves the build time of one building forward by the configured seconds,
 * choosing the first building on the grid whose model the matcher accepts.
 */
using President.Grid;
using President.Models;
using President.Models.Defs;
using System.Collections.Generic;
using System.Linq;
using Json = System.Collections.Generic.Dictionary<string, object>;
using UnityEngine;

namespace President.Tutorial.Defs {
    [Describe("建物/建物の建設所要時間を進める")]
    [SubClass( TutorialInstructionType.BUILD_TIME_CHANGE )]
    public class AddBuildTimeInstructions : TutorialInstruction {
        [SerializableField("matcher")]
        BuildingMatcher m_matcher;
        
        [Optional, SerializableField("seconds", "秒数")]
        float m_seconds;

        public override void Execute( TutorialController controller ) {
            // First throws when no building matches, so the matcher must accept at least one
            // building; an unset m_seconds keeps its default of 0.
            var building = GridFacade.Instance.buildings.Where( x =>
                m_matcher.Match( x.buildingModel ) ).First();
            building.buildingModel.ForwardBuildTime( m_seconds );
        }
    }
}
