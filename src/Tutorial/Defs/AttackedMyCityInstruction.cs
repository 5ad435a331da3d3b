/*
 * Stages a scripted attack on the player's city. Execute starts a coroutine that picks buildings,
 * wraps each in an AttackerContext and runs them all at the same time. Each context loads an
 * attacker prefab and walks it in from above its building. The attacker hits the building three
 * times, breaks it, plays a farewell and is then destroyed. Only the first context plays sound,
 * camera and star effects, and Wait yields until that first context finishes.
 */
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Tutorial.Defs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Json = System.Collections.Generic.Dictionary<string, object>;
using UnityEngine;
using President.Tweening;

namespace President.Tutorial.Defs {
    [Describe( "擬似的にアタックを受ける" )]
    [SubClass( TutorialInstructionType.ATTACKED_MY_CITY )]
    public class AttackedMyCityInstruction : TutorialInstruction {
        const float START_POS_OFFSET = 5.0f;

        [SerializableField( "attackerCount" )]
        int m_attackerCount;

        [SerializableField( "attackerId" )]
        Def<AttackerDef>.Ref m_attacker;

        /// <summary>
        /// The coroutine that Execute starts; Wait yields on it, so Execute must run first.
        /// </summary>
        YieldInstruction m_process;

        class AttackerContext {
            private TutorialController controller {
                get { return SingletonBehaviour<TutorialController>.Instance; }
            }

            private BuildingModel m_target;
            private AssetRequester m_assetRequester = new AssetRequester();
            private AssetLocation m_assetLocation;
            private GameObject m_attacker;
            private bool m_enableEffect;

            /// <summary>
            /// Coroutine handle of ProcessImpl, set when Process is called.
            /// </summary>
            public YieldInstruction instruction;

            public AttackerContext( BuildingModel target, Def<AttackerDef>.Ref attacker ) {
                m_target = target;
                m_assetLocation = AssetLocation.PrefabBundle( "MapCharacter", attacker.Value.oppositeFilePath, LoadingPriority.HIGH );
            }

            public void EnableEffect() {
                m_enableEffect = true;
            }

            public YieldInstruction Process() {
                instruction = controller.StartCoroutine( ProcessImpl() );
                return instruction;
            }

            /// <summary>
            /// The phases run strictly in order, each waiting for the one before; Move and the
            /// later phases need m_attacker, which Load creates.
            /// </summary>
            IEnumerator ProcessImpl() {
                yield return controller.StartCoroutine( Load() );
                yield return controller.StartCoroutine( Move() );
                yield return controller.StartCoroutine( Attack() );
                yield return controller.StartCoroutine( Bye() );
            }

            IEnumerator Load() {
                m_assetRequester.OnUpdateHolder += ( holder ) => {
                    m_attacker = UnityUtils.Instantiate<GameObject>( holder.asset );
                    // Parks the new attacker far along the x axis until Move sets its start
                    // position.
                    m_attacker.transform.position = Vector3.right * 100000.0f;
                };

                m_assetRequester.asset = m_assetLocation;

                // Waits until the requester's callback has instantiated the asset. The effect flag
                // is checked only after this wait, so EnableEffect called right after Process
                // still takes effect.
                yield return UnityUtils.WaitUntil( controller, () => m_attacker != null );
                
                if( m_enableEffect ){
                    Singleton<SoundManager>.I.PlaySE("177_e_at_set");
                }
            }

            IEnumerator Move() {
                if( m_enableEffect ){
                    SingletonBehaviour<GridCamera>.Instance.MoveToGrid( m_target.pos, 3f, Methods.easeOutSine );
                }

                var animator = m_attacker.GetComponent<Animator>();
                animator.Play( "run" );

                // Aims at the building's leftmost column and average row, pulled 0.7 cells further
                // left. For example, cells x 3..4 and y 6..7 give (2.3, 6.5), and the walk starts
                // 5 cells up at (2.3, 11.5).
                var targetgridPos = FindAttackPos() - Vector2.right * 0.7f;
                var startPos = GridFacade.GridToWorld( targetgridPos + Vector2.up * 5.0f );
                var endPos = GridFacade.GridToWorld( targetgridPos );
                
                m_attacker.transform.position = startPos;
                m_attacker.transform.localRotation = Quaternion.identity;
                // Tilts the attacker and then turns it; Attack rebuilds the same rotation and adds
                // up to 90 degrees of turn.
                m_attacker.transform.Rotate( -30.0f, 0, 0 );
                m_attacker.transform.Rotate( 0, -45.0f, 0 );

                yield return controller.Tween01( 3.0f, ( t ) => {
                    var pos = Vector3.Lerp( startPos, endPos, t );
                    m_attacker.transform.position = pos;
                } ).instruction;
            }

            IEnumerator Attack() {
                yield return controller.Tween01( 0.2f, ( t ) => {
                    var angle = Mathf.Lerp( 0, 90.0f, t );

                    m_attacker.transform.localRotation = Quaternion.identity;
                    m_attacker.transform.Rotate( -30.0f, 0, 0 );
                    m_attacker.transform.Rotate( 0, -45.0f + angle, 0 );
                } ).instruction;

                var animator = m_attacker.GetComponent<Animator>();
                animator.Play( "attack_02_loop" );

                // Resets the building to full hp so the three hits below start from a known value.
                m_target.hp = m_target.buildingParam.hp;

                for ( var i = 0; i < 3; i++ ) {
                    if( m_enableEffect ){
                        Singleton<SoundManager>.I.PlaySE( "178_e_at_attack" );

                        ExpStarController.Instance.AddCoinStarSpot( GridFacade.GridToWorld( m_target.pos ), 5 );
                    }

                    // Each hit is hp divided by 3 and rounded up; for example, hp 100 gives 34 per
                    // hit and 102 in total, so the three hits always reach at least the full hp.
                    m_target.AddDamage( ((int)Mathf.Ceil( m_target.buildingParam.hp / 3.0f )) );
                    m_target.Emit( BuildingModel.EventType.ATTACKER_DAMAGE );

                    yield return new WaitForSeconds( 0.7f );
                }

                // Breaks the building once the hits are done, whatever hp it has left.
                m_target.Breakdown( TimeProvider.time, m_target.hash );
                m_target.Emit( BuildingModel.EventType.ATTACKER_BREAK );
            }

            IEnumerator Bye() {
                var animator = m_attacker.GetComponent<Animator>();
                animator.Play( "goodbye" );

                yield return new WaitForSeconds( 1.0f );

                yield return controller.Tween01( 0.4f, ( t ) => {
                    m_attacker.transform.localScale = Vector3.one * ( 1.0f - t );
                } ).instruction;

                // Removes the attacker once it has shrunk to zero scale.
                UnityEngine.Object.Destroy( m_attacker );
            }

            /// <summary>
            /// Takes the minimum x and the mean y over the building's area; the area must not be
            /// empty, because Min and Average throw on an empty sequence.
            /// </summary>
            Vector2 FindAttackPos() {
                var x = m_target.GetArea().Min( grid => grid.x );
                var y = m_target.GetArea().Average( grid => grid.y );
                return new Vector2( x, y );
            }
        }

        public override void Execute( TutorialController controller ) {
            m_process = controller.StartCoroutine( Process( controller ) );
        }

        IEnumerator Process( TutorialController controller ) {
            // Skips SQUARE and MENU buildings and takes a random count from m_attackerCount up to
            // 2*m_attackerCount-1, because integer Random.Range excludes its upper bound. For
            // example, a count of 2 gives 2 or 3 attackers, or fewer if not enough buildings
            // qualify.
            var attackers = GridFacade.Instance.buildingModels
                .Where( x => x.buildingParam.type != BuildingType.SQUARE )
                .Where( x => x.buildingParam.type != BuildingType.MENU )
                .ToArray()
                .Take(UnityEngine.Random.Range( m_attackerCount, m_attackerCount * 2 ) )
                .Select( x => new AttackerContext( x, m_attacker ) )
                .ToList();

            // First throws when the list is empty, so at least one building must qualify and the
            // count must be positive.
            var attacker = attackers.First();
            var instruction = attacker.Process();
            attacker.EnableEffect();

            // The other attackers run unawaited and without effects, so they may still be acting
            // after the first one finishes.
            foreach( var each in attackers.Skip( 1 ) ) {
                each.Process();
            }

            yield return instruction;
        }

        /// <summary>
        /// Ends when Process ends, and Process waits only on the first attacker.
        /// </summary>
        public override IEnumerator Wait() {
            yield return m_process;
        }
    }
}
