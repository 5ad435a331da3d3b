/*
 * Runs one tutorial scene. Setup stores a reference to the scene def, and entering hands its
 * instructions to the tutorial controller and moves on to InGameState without waiting. The start
 * callback locks the action sender and marks the scene as current. The end callback, whether
 * suspended or not, locks the action sender for completion, clears the current scene and removes
 * the scene id from executingScenes. Only a finished run also records the scene as finished and
 * raises FINISH_SCENE.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.ViewModels;
using President.Tutorial;

namespace President.App.MainStates
{
    public class StartTutorialState : PlayingState
    {
        private Def<SceneDef>.Ref m_scene = null;
        SceneDef scene { get { return m_scene.Value; } }

        public StartTutorialState() { }

        /// <summary>
        /// Must be called before entering, because m_scene starts as null and the scene property
        /// dereferences it.
        /// </summary>
        public void Setup(SceneDef scene)
        {
            m_scene = scene.Reference;
        }

        public override bool isReadyForNotify { get { return false; } }

        protected override void EnterImpl()
        {
            SingletonBehaviour<TutorialController>.Instance.ExecuteTutorial(scene.instructions, () => {
                SingletonBehaviour<TutorialController>.Instance.ActionSenderLocker(true);
                SingletonBehaviour<TutorialController>.Instance.currentScene = scene;
            }, suspended => {
                if (suspended)
                {
                    SingletonBehaviour<ActionSender>.Instance.LockForComplete(scene);
                    SingletonBehaviour<TutorialController>.Instance.currentScene = null;
                    loginUser.executingScenes.RemoveWhere(_ => _ == scene.id);
                }
                else
                {
                    SingletonBehaviour<ActionSender>.Instance.LockForComplete(scene);
                    SingletonBehaviour<TutorialController>.Instance.currentScene = null;
                    loginUser.executingScenes.RemoveWhere(_ => _ == scene.id);
                    loginUser.SceneFinish(scene);

                    // In friend view the finish event is passed to CheckScene; otherwise it is
                    // emitted on the login user.
                    if (Session.current.isFriendView)
                    {
                        loginUser.CheckScene(new UserModel.Event(UserModel.EventType.FINISH_SCENE, scene));
                    }
                    else
                    {
                        loginUser.Emit(UserModel.EventType.FINISH_SCENE, scene);
                    }
                }
            });
            // Called right after ExecuteTutorial returns, without waiting for either callback.
            Enter<InGameState>();
        }
    }
}
