/*
 * Builds a scripted attack scenario from serialized data and hands it to Main as a fresh session.
 * Execute starts Process as a coroutine on the controller. Process clears any ActionSender lock,
 * then creates finished building models and one pseudo user derived from the current session's
 * user. It wraps them in a PseudoAttackLoginModel, initializes a Session around it, registers the
 * login model with Main and starts attack mode with that session.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Views;
using President.App;
using President.Models.Defs;
using PlayerPrefs = President.PlayerPrefs;
namespace President.Tutorial.Defs {
    [Describe("廃止予定/疑似ログイン")]
    [SubClass(TutorialInstructionType.PSEUDO_ATTACK_LOGIN)]
    public class PseudoAttackLoginInstruction : TutorialInstruction {
        [SerializableField("user")]
        UserInstance m_user;
        [SerializableField("buildings")]
        List<BuildingInstance> m_buildings;
        [SerializableField("nextInstructions")]
        [Optional]
        President.Models.SerializableAsset<Instructions>.Ref m_nextInstructions;
        [SerializableField("areaRange")]
        int m_areaRange;
        [SerializableField("attackers")]
        List<ItemModel> m_attackers;
        [SerializableField("duration")]
        System.TimeSpan m_duration;
        [SerializableField("scene", "敵の街攻撃後達成するSceneId")]
        [TemporaryOptional]
        Def<SceneDef>.Ref m_scene;
        public PseudoAttackLoginInstruction() {
        }
        public override void Execute(TutorialController controller) {
            controller.StartCoroutine(Process(controller));
        }
        IEnumerator Process(TutorialController controller) {
            // ロックを解除しとく
            if (SingletonBehaviour<ActionSender>.Instance.IsLocked()) {
                SingletonBehaviour<ActionSender>.Instance.Unlock();
            }
            // Captured before the new session replaces it; it feeds m_user.Create for the
            // inherited values and is also kept as originalUser.
            var lastUser = Session.current.user;
            var models = (from x in m_buildings select x.Create()).ToList();
            models.ForEach(x => {
                // Every building starts out finished, with its timing parameters reset.
                x.completed = true;
                x.ResetTimeParameters();
            });
            var login = new PseudoAttackLoginModel(
                user: m_user.Create(lastUser, m_duration),
                buildings: new Buildings(models),
                nextInstructions: m_nextInstructions,
                originalUser: lastUser,
                scene: m_scene,
                areaRange: m_areaRange,
                attackers: m_attackers,
                duration: m_duration);
            var session = new Session(login);
            // The session is initialized before Main receives it; AcquireLoginModel runs before
            // PseudoAttackStart.
            session.Initialize();
            SingletonBehaviour<Main>.Instance.AcquireLoginModel(login);
            SingletonBehaviour<Main>.Instance.PseudoAttackStart(session);
            yield break;
        }
        public override IEnumerator Wait() {
            yield break;
        }
    }
}
