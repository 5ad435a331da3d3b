/*
 * Tutorial step that shows the balloon of the first building whose model the matcher accepts and,
 * if that building is collectable, switches on its coin icon animation.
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
    [SubClass( TutorialInstructionType.BALLOON_ACTIVE )]
    [Describe( "建物/バルーンを表示" )]
    public class BalloonActive : TutorialInstruction {
        [SerializableField( "matcher" )]
        BuildingMatcher m_matcher;

        public override void Execute( TutorialController controller ) {
            //Balloon Show
            var building = GridFacade.Instance.buildings
                .Where( x => m_matcher.Match( x.buildingModel ) ).First();
            // First throws when no building matches, and the building needs a child named
            // balloonRoot for FindChild to return a transform.
            building.gameObject.transform.FindChild( "balloonRoot" ).gameObject.SetActive( true );

            if ( building.buildingModel.isCollectable ) {
                var anims = building.transform.GetComponentsInChildren<Animator>();
                // Picks the first child Animator whose controller is named CoinIcon; without one,
                // the icon flags are left as they are.
                var anim = anims.FirstOrDefault( n => n.runtimeAnimatorController.name == "CoinIcon" );
                
                if ( anim != null ) {
                    anim.SetBool( "Collectable", true );
                    anim.SetBool( "EnableIcon", true );
                }
            }
        }
    }
}
