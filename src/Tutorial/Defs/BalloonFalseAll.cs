/*
 * Tutorial step that hides the balloon of every building on the grid and leaves the coin icon
 * animator flags as they are.
 */
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Tutorial.Defs;
using System.Collections.Generic;
using Json = System.Collections.Generic.Dictionary<string, object>;
using UnityEngine;

namespace President.Tutorial.Defs {
    [Describe( "建物/全てのバルーンを非表示" )]
    [SubClass( TutorialInstructionType.BALLOON_FALSE_ALL )]
    public class BalloonFalseALL : TutorialInstruction {
        public override void Execute( TutorialController controller ) {
            //Balloon Hide

            foreach ( var buildgin in GridFacade.Instance.buildings ) {
            var balloon = buildgin.gameObject.transform.FindChild("balloonRoot");
                // Buildings without a balloonRoot child are passed over instead of causing a
                // failure.
                if( balloon != null ) {
                    balloon.gameObject.SetActive( false );
                }
            }

            
        }
    }
}
