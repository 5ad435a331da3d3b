/*
 * Tutorial step that hides the balloon of the first building whose model the matcher accepts.
 */
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Tutorial.Defs;
using System.Collections.Generic;
using System.Linq;
using Json = System.Collections.Generic.Dictionary<string, object>;
using UnityEngine;

namespace President.Tutorial.Defs {
    [Describe( "建物/バルーンを非表示" )]
    [SubClass( TutorialInstructionType.BALLOON_FALSE )]
    public class BalloonFalse : TutorialInstruction {
        [SerializableField( "matcher" )]
        BuildingMatcher m_matcher;

        public override void Execute( TutorialController controller ) {
            //Balloon Hide
            var building = GridFacade.Instance.buildings
                .Where( x => m_matcher.Match( x.buildingModel ) ).First();
            // Needs a matching building with a balloonRoot child, since First throws when no
            // building matches; coin icon flags are not reset here.
            building.gameObject.transform.FindChild("balloonRoot").gameObject.SetActive( false );
        }
    }
}
