/*
 * Tutorial step that asks for a user name and repeats until the server accepts one, then stores it
 * on the session's own user. Execute starts Process as a coroutine on the controller and keeps the
 * handle. Wait yields that handle, so Execute must run before Wait. Each round builds a fresh view
 * model, shows the input panel and polls until OK is pressed. It then hides the panel, sends
 * AssignName and polls until the request callback fires.
 */
using President;
namespace President.Tutorial.Defs
{
	using System.Collections;
	using UnityEngine;

	using President.Models;
	using President.Models.Apis;
	using President.ViewModels;
	using President.Views;
    using President.Models.Defs;

    [Describe("UI/名前入力")]
	[SubClass(TutorialInstructionType.INPUT_NAME)]
	public class InputNameInstruction : TutorialInstruction
	{
		private YieldInstruction m_process;
        
		public override void Execute(TutorialController controller)
		{
			m_process = controller.StartCoroutine(Process());
		}

		public override IEnumerator Wait()
		{
			yield return m_process;
		}

		private IEnumerator Process()
		{

			var success = false;
			string name = null;
			// The loop exits only on a successful request, so the player cannot leave this step
			// without a name the server accepted.
			do
			{
                InputNameViewModel vm = new InputNameViewModel();
				var panel = PanelManager.Instance.Show<PanelInputName>("InputNamePanel",vm);

				var ok = false;
				vm.OnOk += () => ok = true;
				while(!ok)
				{
					yield return 0;
				}

				{
					panel.Hide();

					var forward = false;
					name = vm.name;
					new AssignName(vm.name).Request((Error e, AssignName.Response r) =>
                    {
                        if(!e.hasError)
                        {
                            success = true;
                            forward = true;
                        }
                        else
                        {
                            // On error, the next round starts only after the alert's callback
                            // runs, so a new panel never opens over the alert.
                            GameUI.Instance.ShowAlertDialog(
                            "error", () => {
                                forward = true;
                            });
                        }
                    });

					while(!forward)
					{
						yield return 0;
					}
				}

				yield return 0;
			}while(!success);

			// The stored name is the one from the last, successful round.
			facade.session.self.name = name;
		}

		/// <summary>
		/// The panel reports the typed text through OnInput and the OK press through OnOk. The name
		/// stays null until OnInput fires.
		/// </summary>
		public class InputNameViewModel : ViewModel
        {
            public President.ViewModels.CommandWithArg OnInput;
            public President.ViewModels.Command OnOk;

            public string name{get; private set;}

            public InputNameViewModel ()
            {
                OnInput += (name) => {
                    this.name = name as string;
                };
            }
        }
	}
}
