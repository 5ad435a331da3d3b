/*
 * Tests two parts of the app framework: moving the main object between states, and panels that are
 * driven by view models. The first test enters a state twice and records, from inside the init
 * callback, which states are active at that moment. The second test shows a panel through the
 * panel manager with its view model set, then closes it through the same binding context that its
 * close button uses.
 */
using System.Linq;
using President.App.MainStates;
using President.Binders;
using President.ViewModels;
using Xunit;

namespace President.Tests {
	public class AppFrameworkTests {
		[Fact]
		public void StateChangeOnMainRunsInitBeforeTheNewStateIsEntered() {
			using (var world = new GameWorld()) {
				var mission = world.StartSession().missions.First();
				var main = GameWorld.AddMain();
				// Enter runs the given callback on the new state. Here that callback gives the
				// state the session's first mission.
				var first = main.State().Enter<MissionBeforeTalkState>(s => s.Setup(mission));
				Assert.True(first.isActiveState);

				// Both values stay null if the callback never runs, and Assert.False on a null
				// bool? fails, so a skipped init is also caught.
				bool? enteredAtInit = null, firstActiveAtInit = null;
				var second = main.State().Enter<MissionBeforeTalkState>(s => {
					Assert.Same(main, s.manager);
					enteredAtInit = s.isActiveState;
					firstActiveAtInit = first.isActiveState;
					s.Setup(mission);
				});

				// While init runs, the new state is not yet active and the old one has already
				// stopped being active. So the old state is left before init, and the new one is
				// entered after it.
				Assert.False(enteredAtInit);
				Assert.False(firstActiveAtInit);
				// Entering the same state type again creates a new instance rather than reusing
				// the active one.
				Assert.NotSame(first, second);
				Assert.True(second.isActiveState);
				Assert.Same(second, main.GetState());
			}
		}

		[Fact]
		public void PanelIsShownAndClosedThroughItsViewModelsCommand() {
			using (new GameWorld()) {
				var manager = GameWorld.AddPanelManager();
				// The panel as its prefab holds it: the window and the binding context of its view model.
				var panel = GameWorld.Add<PanelPictureBookItemWindow>();
				panel.gameObject.AddComponent<BindingContext>();
				var viewModel = new PictureBookItemWindowViewModel();

				// The callback sets the view model before the panel is shown. Showing is not
				// immediate, so the test steps frames until isShown is true.
				manager.ShowPanel(panel, p => p.GetComponent<BindingContext>().SetViewModel(viewModel));
				GameWorld.RunUntil(() => panel.isShown);
				Assert.True(manager.IsShowing);
				// The manager finds the panel by its GameObject name.
				Assert.Same(panel, manager.GetPanel(panel.name));

				// What the panel's close button raises through its binding context.
				panel.GetComponent<BindingContext>().Invoke("OnRequestClose");
				// The wait ends once the panel compares equal to null, which is how the test sees
				// that the panel was removed after closing.
				GameWorld.RunUntil(() => panel == null);
				Assert.False(manager.IsShowing);
			}
		}
	}
}
