/*
 * Tutorial step that shows the balloon of every building on the grid and puts the coin icon
 * animation of each collectable one into its collectable state.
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
    [SubClass( TutorialInstructionType.BALLOON_ACTIVE_ALL )]
    [Describe( "建物/全てのバルーンを表示" )]
    public class BalloonActiveALL : TutorialInstruction {
        public override void Execute( TutorialController controller ) {
            //Balloon Show

            foreach ( var building in GridFacade.Instance.buildings ) {
                var balloon = building.gameObject.transform.FindChild( "balloonRoot" );

                // Buildings without a balloonRoot child are skipped, so they cause no failure and
                // their coin icon is not touched.
                if ( balloon != null ) {
                    balloon.gameObject.SetActive( true );

                    if ( building.buildingModel.isCollectable ) {
                        var anims = building.transform.GetComponentsInChildren<Animator>();
                        // Only the first child Animator whose controller is named CoinIcon is
                        // changed; buildings without one keep their icon state.
                        var anim = anims.FirstOrDefault( n => n.runtimeAnimatorController.name == "CoinIcon" );

                        if ( anim != null ) {
                            anim.SetBool( "Collectable", true );
                            anim.SetBool( "EnableIcon", true );
                        }
                    }
                }
            }
        }
    }
}
