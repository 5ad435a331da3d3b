// Part of the stand-in for Unity's player: one run of the game. It sets up the run (data folder, log, server
// stand-in, hosts, the server's key), loads "main", then runs frames in real time, reports what Main and the
// panel manager do, and turns typed lines into taps.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using President;
using President.App;
using President.Binders;
using President.Grid;
using President.Views;

namespace PlayerStandIn
{
	public sealed class PlayerSession : IDisposable
	{
		const float FrameSeconds = 1f / 30f;
		const float IdleFrameSeconds = 1f / 3f;

		readonly TextWriter m_out;
		readonly bool m_verbose;
		readonly string m_data;
		StreamWriter m_log;
		IDisposable m_server;

		PanelManager m_panelManager;
		readonly List<Panel> m_panels = new List<Panel>();  // shown, topmost first
		bool m_paused;

		public PlayerSession(string dataFolder, TextWriter output, bool verbose)
		{
			m_out = output;
			m_verbose = verbose;
			m_data = Path.GetFullPath(dataFolder ?? Path.Combine(Directory.GetCurrentDirectory(), "run-data"));
		}

		public void Start()
		{
			Directory.CreateDirectory(m_data);
			Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", m_data);
			if (!m_verbose)
			{
				m_log = new StreamWriter(Path.Combine(m_data, "Player.log"), false);
				EngineLoop.log = m_log;
			}

			m_server = ServerHost.Start(m_data);

			EngineLoop.scriptEnabled += OnScriptEnabled;
			Scenes.Register();
			Application.LoadLevel("main");
			Watch();
		}

		/// <summary>
		/// Runs frames in real time until quit is typed. next() gives the next typed line, or null when there is
		/// none.
		/// </summary>
		public void Run(Func<string> next)
		{
			var clock = Stopwatch.StartNew();
			double frameEnd = 0;
			while (true)
			{
				string line;
				while ((line = next()) != null)
				{
					if (line.Trim() == "quit")
					{
						EngineLoop.Quit();
						return;
					}
					// A tap's handler runs inside a frame: what it throws goes to the log, as in Unity, and the game goes on.
					try { Handle(line.Trim()); }
					catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
				}

				// In the background (paused) the game runs no frames.
				if (!m_paused)
				{
					EngineLoop.Step(FrameSeconds);
					Watch();
				}

				frameEnd += FrameSeconds * 1000;
				var wait = frameEnd - clock.Elapsed.TotalMilliseconds;
				if (wait > 0) Thread.Sleep((int)wait);
				else if (wait < -1000) frameEnd = clock.Elapsed.TotalMilliseconds;
			}
		}

		public void Dispose()
		{
			EngineLoop.Reset();
			if (m_server != null) m_server.Dispose();
			EngineLoop.log = null;
			if (m_log != null) m_log.Dispose();
		}

		// ---- what the console shows

		// Main's states are scripts on its object: entering one enables it.
		void OnScriptEnabled(MonoBehaviour script)
		{
			if (script is State<Main>) Report("state: " + script.GetType().Name);
			Scenes.PrefabValues(script);
		}

		void Watch()
		{
			var panels = SingletonBehaviour<PanelManager>.Instance;
			if (panels != m_panelManager)
			{
				m_panelManager = panels;
				m_panels.Clear();
				if (panels != null)
				{
					panels.OnPanelShow += p =>
					{
						m_panels.Insert(0, p);
						Report("panel: " + NameOf(p));
					};
					panels.OnPanelHide += p => m_panels.Remove(p);
				}
			}
			m_panels.RemoveAll(p => p == null);

			// What the tutorial's instructor says (its message key, as no text ships), each time a new line shows.
			var tutorial = SingletonBehaviour<President.Tutorial.TutorialController>.Instance;
			var talk = (tutorial != null ? s_tutorialMessage.GetValue(tutorial) as string : null) ?? "";
			if (talk != m_talk)
			{
				m_talk = talk;
				if (talk.Length > 0) Report("talk: " + talk);
			}

			// The floating alerts (a refusal's text), as each shows and once it has faded away.
			foreach (var alert in UnityEngine.Object.FindObjectsOfType<AlertMessage>())
				if (!m_alerts.ContainsKey(alert)) Report("alert: " + (m_alerts[alert] = alert.GetComponentsInChildren<TextMesh>().Select(t => t.text).FirstOrDefault(t => !string.IsNullOrEmpty(t))));
			foreach (var gone in m_alerts.Keys.Where(a => a == null).ToList())
			{
				Report("alert faded: " + m_alerts[gone]);
				m_alerts.Remove(gone);
			}
		}

		static readonly FieldInfo s_tutorialMessage = typeof(President.Tutorial.TutorialController).GetField("m_message", BindingFlags.Instance | BindingFlags.NonPublic);
		string m_talk = "";
		readonly Dictionary<AlertMessage, string> m_alerts = new Dictionary<AlertMessage, string>(ReferenceEqualityComparer.Instance);

		// To the console, and into the log among the engine's messages (with the frame it happened in).
		void Report(string line)
		{
			m_out.WriteLine(line);
			if (m_log != null) Debug.Log("[player] frame " + Time.frameCount + ": " + line);
		}

		static string NameOf(Panel p)
		{
			var name = p.name;
			return name.EndsWith("(Clone)") ? name.Substring(0, name.Length - "(Clone)".Length) : name;
		}

		// ---- input

		void Handle(string line)
		{
			if (line.Length == 0) return;
			var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// A cell, or a point between cells (a townsperson on a road: "tap 12.3 13.8").
			if (words[0] == "tap" && words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
				&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
			{
				Tap(x, y);
				return;
			}
			if (line == "status")
			{
				Status();
				return;
			}
			if (line == "mobs")
			{
				Mobs();
				return;
			}
			if (line == "pause" || line == "resume")
			{
				// The game goes to the background (the device's home button, its screen locked) and comes back.
				if (m_paused == (line == "pause")) return;
				m_paused = line == "pause";
				EngineLoop.Pause(m_paused);
				return;
			}
			if (words[0] == "idle" && words.Length == 2 && int.TryParse(words[1], out var idle))
			{
				// Nobody touches the screen for that many seconds: the frames of that time run at once, each as long
				// as Unity lets a frame be (Time.maximumDeltaTime, 1/3 s).
				for (var t = 0f; t < idle && !m_paused; t += IdleFrameSeconds)
				{
					EngineLoop.Step(IdleFrameSeconds);
					Watch();
				}
				return;
			}
			if (line == "back")
			{
				// The device's back button.
				EngineLoop.PressKey(KeyCode.Escape);
				return;
			}
			if (words[0] == "type" && words.Length > 1)
			{
				if (!EngineLoop.Type(line.Substring("type ".Length))) m_out.WriteLine("no keyboard open");
				return;
			}
			if (words[0] == "rows" || (words[0] == "row" && words.Length == 4))
			{
				Rows(words);
				return;
			}
			if (words[0] == "press" && words.Length == 2)
			{
				var button = Buttons().Where(b => b.Key == words[1]).Select(b => b.Value).FirstOrDefault();
				if (button != null) button.OnClick(button.gameObject);
				else m_out.WriteLine("buttons: " + string.Join(", ", Buttons().Select(b => b.Key).Distinct()));
				return;
			}

			foreach (var context in Contexts())
			{
				if (Commands(context).Contains(line))
				{
					var button = ButtonMethod(context.viewModel, line);
					if (button != null) button.Invoke(context.viewModel, null);
					else context.Invoke(line);
					return;
				}
			}
			// A command followed by a value gets the value as its argument, as a text field or a choice sends it.
			var space = line.IndexOf(' ');
			if (space > 0)
			{
				var name = line.Substring(0, space);
				foreach (var context in Contexts())
				{
					if (Commands(context).Contains(name))
					{
						var choice = ChoiceMethod(context.viewModel, name);
						if (choice != null) choice.Invoke(context.viewModel, new[] { ChoiceValue(choice, line.Substring(space + 1)) });
						else context.Invoke(name, CommandValue(context, name, line.Substring(space + 1)));
						return;
					}
				}
			}
			// A part of a view (a building info's plant, mining or fishing row) has its own context, bound to the view
			// model its view's model gives under the part's name: "part.Command [value]" is a command of that part.
			var dot = words[0].IndexOf('.');
			if (dot > 0)
			{
				var member = words[0].Substring(0, dot);
				var part = Contexts().Where(c => c.viewModel.GetType().GetProperty(member) != null)
					.Select(c => c.GetValue(member) as President.ViewModels.ViewModel).FirstOrDefault(m => m != null);
				if (part != null && InvokeCommand(part, words[0].Substring(dot + 1), space > 0 ? line.Substring(space + 1) : null)) return;
			}
			var top = TopPanel();
			var message = top == null ? null : Messages(top).FirstOrDefault(m => m.Name == line);
			if (message != null)
			{
				// A button sends its message with itself: the panel's part of that name, where the panel is a
				// placeholder that has one.
				var parameters = message.GetParameters();
				var button = parameters.Length == 0 ? null : top.transform.Find(message.Name);
				var buttonType = parameters.Length == 0 || parameters[0].ParameterType.IsAssignableFrom(typeof(ButtonBase)) ? typeof(ButtonBase) : parameters[0].ParameterType;
				message.Invoke(top, parameters.Length == 0 ? null : new object[] { button != null ? button.GetComponent(buttonType) : null });
				return;
			}
			// A message a part sends the panel with a value ("Menu 1": a spinner sends its index).
			const BindingFlags panelMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			message = top == null || space <= 0 ? null : top.GetType().GetMethods(panelMembers).FirstOrDefault(m => m.Name == words[0] && m.ReturnType == typeof(void)
				&& m.GetParameters().Length == 1 && (m.GetParameters()[0].ParameterType == typeof(int) || m.GetParameters()[0].ParameterType == typeof(string)));
			if (message != null && (message.GetParameters()[0].ParameterType == typeof(string) || int.TryParse(words[1], out _)))
			{
				var value = line.Substring(space + 1);
				message.Invoke(top, new object[] { message.GetParameters()[0].ParameterType == typeof(int) ? (object)int.Parse(value) : value });
				return;
			}
			var hud = GameUI.Instance != null && GameUI.Instance.gameObject.activeInHierarchy ? GameUI.Instance : null;
			message = hud == null ? null : HudMessages().FirstOrDefault(m => m.Name == line);
			if (message != null)
			{
				message.Invoke(hud, message.GetParameters().Length == 0 ? null : new object[] { null });
				return;
			}
			// The balloon over the selected building sends the building its message (ProduceCollect, ...).
			var selected = SingletonBehaviour<GridInput>.Instance != null ? SingletonBehaviour<GridInput>.Instance.lastSelectedBuilding : null;
			var balloon = selected == null ? null : BalloonMessages(selected).FirstOrDefault(m => m.Value.Key.Name == line);
			if (balloon != null)
			{
				balloon.Value.Key.Invoke(balloon.Value.Value, null);
				return;
			}
			// The buttons of a townsperson's open message (OnTravel, ...).
			var talk = MobController.Instance != null ? MobController.Instance.mobs.Where(m => m).Select(m => m.mobMessage).FirstOrDefault(m => m) : null;
			message = talk == null ? null : MobMessageButtons().FirstOrDefault(m => m.Name == line);
			if (message != null)
			{
				message.Invoke(talk, null);
				return;
			}

			var known = Contexts().SelectMany(Commands).ToList();
			if (top != null) known.AddRange(Messages(top).Select(m => m.Name));
			if (hud != null) known.AddRange(HudMessages().Select(m => m.Name));
			if (selected != null) known.AddRange(BalloonMessages(selected).Select(m => m.Value.Key.Name));
			if (talk != null) known.AddRange(MobMessageButtons().Select(m => m.Name));
			known = known.Distinct().ToList();
			known.Add("tap X Y");
			known.Add("type TEXT");
			known.Add("rows");
			known.Add("row LIST N COMMAND");
			known.Add("press BUTTON");
			known.Add("back");
			known.Add("pause");
			known.Add("resume");
			known.Add("idle SECONDS");
			known.Add("status");
			known.Add("mobs");
			known.Add("quit");
			m_out.WriteLine("commands: " + string.Join(", ", known));
		}

		// The townspeople walking the city, as the player sees them: each one's mob id and the cell it stands on, with
		// "!" when it carries a balloon to tap.
		void Mobs()
		{
			var controller = MobController.Instance;
			var mobs = controller == null ? new List<Mob>() : controller.mobs.Where(m => m && m.gameObject.activeInHierarchy).ToList();
			m_out.WriteLine("mobs:" + string.Concat(mobs.Select(m =>
			{
				var cell = GridFacade.WorldToGrid(m.transform.position);
				return " " + m.def.id + "@" + cell.x.ToString("0.0", CultureInfo.InvariantCulture) + "," + cell.y.ToString("0.0", CultureInfo.InvariantCulture)
					+ (m.message != null && m.message.showBalloon ? "!" : "");
			})));
		}

		// What the player sees of the city's user: its money, level, buildings and items, the topmost panel, the
		// city's grid mode, the building selected (its hash) and the user's id.
		void Status()
		{
			var session = President.Models.Session.current;
			var user = session != null ? session.user : null;
			if (user == null)
			{
				m_out.WriteLine("status: no city");
				return;
			}
			var top = TopPanel();
			var grid = SingletonBehaviour<GridFacade>.Instance != null ? SingletonBehaviour<GridFacade>.Instance.GetCurrentState() : null;
			var input = SingletonBehaviour<GridInput>.Instance;
			var selected = input != null && input.selectedBuilding != null && input.selectedBuilding.buildingModel != null ? input.selectedBuilding.buildingModel.hash : "none";
			// The surprise's gold mine: the digs left (0: its chest), none without one.
			var surprise = session.surpriseObject != null ? ((int)session.surprise.remainingCount).ToString(CultureInfo.InvariantCulture) : "none";
			m_out.WriteLine(string.Format("status: coin={0} gold={1} point={2} level={3} buildings={4} storage={5} panel={6} items={7} grid={8} selected={9} people={10} user={11} surprise={12}",
				user.coin, user.gold, user.battlePoint, user.level != null ? user.level.value : 0,
				session.buildings.Count(b => b.IsOwned(user)), user.storageBuildings != null ? user.storageBuildings.Sum(b => (int)b.count) : 0,
				top != null ? NameOf(top) : "none", user.items != null ? user.items.GetAll().Sum(i => (int)i.count) : 0, grid != null ? grid.GetType().Name : "none", selected,
				user.population.currentPeople, user.id, surprise));
		}

		// The lists of rows the topmost panel shows ("rows": each list and its count), and a tap on a row's button
		// ("row LIST N COMMAND": the command or method of that name of the list's row N, from 0), or what the row
		// shows under that name.
		void Rows(string[] words)
		{
			var context = Contexts().FirstOrDefault();
			if (context == null)
			{
				m_out.WriteLine("rows: none");
				return;
			}
			if (words[0] == "rows")
			{
				const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				var lists = Contexts().Select(c => c.viewModel).Distinct().SelectMany(model => model.GetType().GetProperties(members).Where(p => p.GetIndexParameters().Length == 0)
					.Select(p => (p.Name, type: p.PropertyType, value: (Func<object>)(() => p.GetValue(model))))
					.Concat(model.GetType().GetFields(members).Select(f => (f.Name, type: f.FieldType, value: (Func<object>)(() => f.GetValue(model))))))
					.Where(m => !m.Name.Contains("<") && IsRowList(m.type))
					.Select(m => (m.Name, rows: RowsOf(m.value)))
					.Where(m => m.rows != null)
					.Select(m => m.Name + "=" + m.rows.Count)
					.Concat(PartLists().Select(p => p.Key + "=" + p.Value.Count)).Distinct().OrderBy(m => m, StringComparer.Ordinal);
				m_out.WriteLine("rows: " + string.Join(" ", lists));
				return;
			}
			var list = Contexts().Where(c => c.viewModel.GetType().GetProperty(words[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null
					|| c.viewModel.GetType().GetField(words[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
				.Select(c => c.GetValue(words[1]) as System.Collections.IEnumerable).FirstOrDefault(l => l != null)
				?? PartLists().Where(p => p.Key == words[1]).Select(p => p.Value).FirstOrDefault();
			var row = list == null || !int.TryParse(words[2], out var index) ? null : list.Cast<object>().ElementAtOrDefault(index);
			if (row == null)
			{
				m_out.WriteLine("no row " + words[2] + " in " + words[1]);
				return;
			}
			for (var type = row.GetType(); type != null; type = type.BaseType)
			{
				const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				var field = type.GetField(words[3], members);
				var property = type.GetProperty(words[3], members);
				var value = field != null ? field.GetValue(row) : property != null && property.GetIndexParameters().Length == 0 ? property.GetValue(row) : null;
				var command = value as Delegate;
				if (command != null)
				{
					command.DynamicInvoke(command.Method.GetParameters().Length == 0 ? new object[0] : new object[] { null });
					return;
				}
				// What the row shows (its name, price...): "row: LIST N MEMBER=value".
				if (field != null || (property != null && property.GetIndexParameters().Length == 0))
				{
					m_out.WriteLine("row: " + words[1] + " " + words[2] + " " + words[3] + "=" + value);
					return;
				}
				var method = type.GetMethod(words[3], members, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(row, null);
					return;
				}
			}
			// A row that is a model (a stored building, an item): its button sends the list's view model the
			// command with the row.
			foreach (var model in Contexts().Select(c => c.viewModel).Distinct())
			{
				for (var type = model.GetType(); type != null; type = type.BaseType)
				{
					var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == words[3] && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(row));
					if (method != null)
					{
						method.Invoke(model, new[] { row });
						return;
					}
				}
			}
			m_out.WriteLine("no command " + words[3] + " in the row");
		}

		// A list of view models, or of the game's models, by its declared type.
		static bool IsRowList(Type type)
		{
			return type.GetInterfaces().Concat(new[] { type }).Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)
				&& (typeof(President.ViewModels.ViewModel).IsAssignableFrom(i.GetGenericArguments()[0])
					|| (i.GetGenericArguments()[0].Assembly == typeof(President.ViewModels.ViewModel).Assembly && i.GetGenericArguments()[0].IsClass)));
		}

		// The rows of a list, or null where the view model cannot give them now.
		static List<object> RowsOf(Func<object> list)
		{
			try
			{
				var rows = list() as System.Collections.IEnumerable;
				return rows == null ? null : rows.Cast<object>().ToList();
			}
			catch (Exception)
			{
				return null;
			}
		}

		// The lists the topmost panel builds out of its view model (the shop's building tabs, ...): each part of the
		// panel (a field holding an object or component) under which views are bound, with their view models in order.
		IEnumerable<KeyValuePair<string, List<President.ViewModels.ViewModel>>> PartLists()
		{
			var top = TopPanel();
			if (top == null) yield break;
			var own = top.GetComponent<BindingContext>();
			const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var type = top.GetType(); type != typeof(Panel) && type != null; type = type.BaseType)
			{
				foreach (var field in type.GetFields(members))
				{
					var value = field.GetValue(top) as UnityEngine.Object;
					var part = value is GameObject go ? go : value is Component c && c != null ? c.gameObject : null;
					if (part == null || part == top.gameObject) continue;
					var rows = part.GetComponentsInChildren<BindingContext>().Where(x => x != own && x.viewModel != null).Select(x => x.viewModel).ToList();
					if (rows.Count > 0) yield return new KeyValuePair<string, List<President.ViewModels.ViewModel>>(field.Name, rows);
				}
			}
		}

		// The buttons showing that have something to tell (a receiver and a message): the parts of the topmost
		// panel's and the HUD's scripts (the buttons a mode hands its messages to, such as the construct buttons),
		// by the name of the field that holds each.
		IEnumerable<KeyValuePair<string, ButtonBase>> Buttons()
		{
			var roots = new List<GameObject>();
			if (TopPanel() != null) roots.Add(TopPanel().gameObject);
			if (GameUI.Instance != null && GameUI.Instance.gameObject.activeInHierarchy) roots.Add(GameUI.Instance.gameObject);
			// And the bars over the selected building (a buyout's), whose buttons send the building their messages.
			var selected = SingletonBehaviour<GridInput>.Instance != null ? SingletonBehaviour<GridInput>.Instance.lastSelectedBuilding : null;
			if (selected != null) roots.Add(selected.gameObject);
			const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (var script in roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>()))
			{
				foreach (var field in script.GetType().GetFields(members).Where(f => typeof(ButtonBase).IsAssignableFrom(f.FieldType)))
				{
					var button = field.GetValue(script) as ButtonBase;
					if (button != null && button.gameObject.activeSelf && button.Receiver != null && !string.IsNullOrEmpty(button.Method))
						yield return new KeyValuePair<string, ButtonBase>(field.Name, button);
				}
			}
			// The buttons the game makes at run time out of a wired template (the area arrows, ...), by their name.
			foreach (var button in roots.SelectMany(r => r.GetComponentsInChildren<ButtonBase>()))
			{
				if (button.Receiver != null && !string.IsNullOrEmpty(button.Method)) yield return new KeyValuePair<string, ButtonBase>(button.name, button);
			}
		}

		Panel TopPanel()
		{
			return m_panels.FirstOrDefault(p => p != null);
		}

		// The messages a panel's buttons may send it: the methods its own classes add (not Unity's messages
		// nor Panel's), returning nothing and taking nothing or the button.
		static IEnumerable<MethodInfo> Messages(Panel panel)
		{
			const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			var seen = new HashSet<string>();
			for (var type = panel.GetType(); type != typeof(Panel) && type != null; type = type.BaseType)
			{
				foreach (var method in type.GetMethods(members).OrderBy(m => m.Name, StringComparer.Ordinal))
				{
					var parameters = method.GetParameters();
					if (method.IsSpecialName || method.IsGenericMethodDefinition || method.ReturnType != typeof(void) || method.Name.Contains("<")) continue;
					if (s_unityMessages.Contains(method.Name) || method.GetBaseDefinition().DeclaringType.IsAssignableFrom(typeof(Panel))) continue;
					if (parameters.Length > 1 || (parameters.Length == 1 && !parameters[0].ParameterType.IsAssignableFrom(typeof(ButtonBase)) && !typeof(ButtonBase).IsAssignableFrom(parameters[0].ParameterType))) continue;
					if (seen.Add(method.Name)) yield return method;
				}
			}
		}

		// The messages the HUD's buttons send GameUI (SendMessage calls a method of that name whatever it returns):
		// GameUI's own methods taking nothing or the button. Those that act on the selected building come from the
		// info buttons over it: none while the building they read is not there.
		static IEnumerable<MethodInfo> HudMessages()
		{
			const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			var input = SingletonBehaviour<GridInput>.Instance;
			return typeof(GameUI).GetMethods(members).Where(method =>
			{
				var parameters = method.GetParameters();
				if (method.IsSpecialName || method.IsGenericMethodDefinition || method.Name.Contains("<") || s_unityMessages.Contains(method.Name)) return false;
				if (SelectionRead(method).Any(getter => input == null || getter.Invoke(input, null) == null)) return false;
				return parameters.Length == 0 || (parameters.Length == 1 && (parameters[0].ParameterType.IsAssignableFrom(typeof(ButtonBase))
					|| typeof(ButtonBase).IsAssignableFrom(parameters[0].ParameterType)));
			}).GroupBy(m => m.Name).Select(g => g.OrderBy(m => m.GetParameters().Length).First()).OrderBy(m => m.Name, StringComparer.Ordinal);
		}

		// The messages the buttons over a building send (its balloon, its bad-status popup): Building's own public
		// methods taking nothing, then those its handlers (BadStatusInfoController, BuildingBarController, ...) add.
		static IEnumerable<KeyValuePair<MethodInfo, Component>?> BalloonMessages(Building building)
		{
			var own = typeof(Building).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
				.Where(method => IsButtonMessage(method)).OrderBy(m => m.Name, StringComparer.Ordinal)
				.Select(m => (KeyValuePair<MethodInfo, Component>?)new KeyValuePair<MethodInfo, Component>(m, building));
			var handlers = building.GetComponents<BuildingHandler>().SelectMany(handler => handler.GetType()
				.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(method => IsButtonMessage(method) && method.GetBaseDefinition().DeclaringType == handler.GetType())
				.OrderBy(m => m.Name, StringComparer.Ordinal)
				.Select(m => (KeyValuePair<MethodInfo, Component>?)new KeyValuePair<MethodInfo, Component>(m, handler)));
			return own.Concat(handlers);
		}

		static readonly MethodInfo[] s_selection = { typeof(GridInput).GetProperty("selectedBuilding").GetMethod, typeof(GridInput).GetProperty("lastSelectedBuilding").GetMethod };

		static readonly Dictionary<MethodInfo, List<MethodInfo>> s_selectionRead = new Dictionary<MethodInfo, List<MethodInfo>>();

		// Which of GridInput's selectedBuilding and lastSelectedBuilding the method's body calls (a call's operand is
		// the token of the method called).
		static List<MethodInfo> SelectionRead(MethodInfo method)
		{
			if (s_selectionRead.TryGetValue(method, out var read)) return read;
			read = s_selectionRead[method] = new List<MethodInfo>();
			var il = method.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
			for (int i = 0; i + 4 < il.Length; i++)
			{
				if (il[i] != 0x28 && il[i] != 0x6F) continue;  // call, callvirt
				try
				{
					var called = method.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1));
					if (s_selection.Contains(called) && !read.Contains(called)) read.Add((MethodInfo)called);
				}
				catch (ArgumentException)
				{
				}
			}
			return read;
		}

		// Whether the HUD shows the view: the visibility controller of each GameUIElement over it lets the element show
		// (the HUD applies that at its next LateUpdate). GetComponents: a blank object's GetComponent would make the
		// element it asks for.
		static bool IsShown(Component view)
		{
			var hud = GameUI.Instance;
			for (var t = view.transform; t != null; t = t.parent)
			{
				foreach (var element in t.GetComponents<GameUIElement>())
				{
					var controller = hud.GetVisibilityController(element.behaviour);
					if (controller != null && !controller.forceUnlocked && (hud.IsLocked() || controller.locker.isLocked)) return false;
				}
			}
			return true;
		}

		static IEnumerable<MethodInfo> MobMessageButtons()
		{
			return typeof(MobMessage).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(IsButtonMessage);
		}

		static bool IsButtonMessage(MethodInfo method)
		{
			return !method.IsSpecialName && !method.IsGenericMethodDefinition && method.ReturnType == typeof(void) && method.GetParameters().Length == 0
				&& !method.Name.Contains("<") && !s_unityMessages.Contains(method.Name);
		}

		static readonly HashSet<string> s_unityMessages = new HashSet<string>
		{
			"Awake", "Start", "Update", "LateUpdate", "FixedUpdate", "OnEnable", "OnDisable", "OnDestroy",
			"OnApplicationPause", "OnApplicationQuit", "OnApplicationFocus", "OnGUI", "OnValidate", "Reset",
		};

		// The binding contexts a typed command may go to: the topmost panel's, then the HUD's.
		IEnumerable<BindingContext> Contexts()
		{
			var top = TopPanel();
			if (top != null)
			{
				var context = top.GetComponent<BindingContext>();
				if (context != null && context.viewModel != null) yield return context;
				// The views inside the panel that have their own view model (a list or a page of it).
				foreach (var view in top.GetComponentsInChildren<BindingContext>())
				{
					if (view != context && view.viewModel != null) yield return view;
				}
				// And those of the parts the panel holds (its pages), which the editor made as its children.
				const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (var type = top.GetType(); type != typeof(Panel) && type != null; type = type.BaseType)
				{
					foreach (var field in type.GetFields(members))
					{
						var value = field.GetValue(top) as UnityEngine.Object;
						var part = value is GameObject go ? go : value is Component c && c != null ? c.gameObject : null;
						if (part == null || part == top.gameObject || part.transform.IsChildOf(top.transform)) continue;
						foreach (var view in part.GetComponentsInChildren<BindingContext>())
						{
							if (view.viewModel != null) yield return view;
						}
					}
				}
			}
			var hud = GameUI.Instance;
			if (hud != null && hud.gameObject.activeInHierarchy)
			{
				var context = hud.GetComponent<BindingContext>();
				// The views the HUD shows over the city (a selected building's info), then the HUD's own. A window the
				// HUD hides (a GameUIElement whose visibility controller keeps it hidden) takes no tap.
				foreach (var view in hud.GetComponentsInChildren<BindingContext>())
				{
					if (view != context && view.viewModel != null && IsShown(view)) yield return view;
				}
				if (context != null && context.viewModel != null) yield return context;
			}
		}

		// The commands of the context's view model: its delegates that have a handler and take at most one argument.
		static IEnumerable<string> Commands(BindingContext context)
		{
			const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
			var model = context.viewModel;
			var names = new SortedSet<string>();
			for (var type = model.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				foreach (var field in type.GetFields(members | BindingFlags.DeclaredOnly))
				{
					if (IsCommand(field.FieldType) && field.GetValue(model) != null && !field.Name.Contains("<")) names.Add(field.Name);
				}
				foreach (var property in type.GetProperties(members | BindingFlags.DeclaredOnly))
				{
					if (IsCommand(property.PropertyType) && property.GetIndexParameters().Length == 0 && property.CanRead && property.GetValue(model) != null) names.Add(property.Name);
				}
			}
			// A view model's own methods are commands too, taking nothing or the typed value.
			for (var type = model.GetType(); type != null && type != typeof(President.ViewModels.ViewModel); type = type.BaseType)
			{
				foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					var parameters = method.GetParameters();
					if (method.IsSpecialName || method.IsGenericMethodDefinition || method.ReturnType != typeof(void)) continue;
					if (parameters.Length == 0 || (parameters.Length == 1 && parameters[0].ParameterType == typeof(string))) names.Add(method.Name);
				}
			}
			// A button may also call a view model's own On… method that only its view reaches (not public).
			for (var type = model.GetType(); type != null && type != typeof(President.ViewModels.ViewModel); type = type.BaseType)
			{
				foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (ButtonMethod(model, method.Name) == method || ChoiceMethod(model, method.Name) == method) names.Add(method.Name);
				}
			}
			return names;
		}

		static MethodInfo ButtonMethod(object model, string name)
		{
			for (var type = model.GetType(); type != null && type != typeof(President.ViewModels.ViewModel); type = type.BaseType)
			{
				var method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null && name.StartsWith("On") && !method.IsSpecialName && method.ReturnType == typeof(void)) return method;
			}
			return null;
		}

		// A view model's own On… method that a choice of its view (a spinner's index, a text) calls with the value.
		static MethodInfo ChoiceMethod(object model, string name)
		{
			for (var type = model.GetType(); type != null && type != typeof(President.ViewModels.ViewModel); type = type.BaseType)
			{
				var method = type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name
					&& m.GetParameters().Length == 1 && new[] { typeof(object), typeof(int), typeof(string) }.Contains(m.GetParameters()[0].ParameterType));
				if (method != null && name.StartsWith("On") && !method.IsSpecialName && method.ReturnType == typeof(void)) return method;
			}
			return null;
		}

		// The typed value as the choice sends it: a number where it is one (an index), else the text.
		static object ChoiceValue(MethodInfo method, string value)
		{
			var type = method.GetParameters()[0].ParameterType;
			if (IsQuoted(value)) return value.Substring(1, value.Length - 2);
			if (type == typeof(string)) return value;
			// A slider sends a fraction ("0.5").
			if (type == typeof(object) && value.Contains('.') && float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var fraction)) return fraction;
			return int.TryParse(value, out var number) ? (object)number : value;
		}

		// The typed value as a command taking any value gets it from its view: a number where it is one (a row's index).
		static object CommandValue(BindingContext context, string name, string value)
		{
			if (IsQuoted(value)) return value.Substring(1, value.Length - 2);
			// "@member": the view model's value of that name, as a button bound with a parameter path sends it.
			if (value.Length > 1 && value[0] == '@') return context.GetValue(value.Substring(1));
			var command = context.GetValue(name) as Delegate;
			var parameters = command == null ? null : command.GetType().GetMethod("Invoke").GetParameters();
			if (parameters == null || parameters.Length != 1 || parameters[0].ParameterType != typeof(object)) return value;
			return int.TryParse(value, out var number) ? (object)number : value;
		}

		// A value in double quotes is text as a text field sends it, digits too ("1234").
		static bool IsQuoted(string value)
		{
			return value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"';
		}

		// Raises a view model's command (a delegate, or a public method taking nothing or the value) as its context would.
		static bool InvokeCommand(President.ViewModels.ViewModel model, string name, string value)
		{
			var method = model.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(m => m.Name == name && m.ReturnType == typeof(void) && m.GetParameters().Length == (value == null ? 0 : 1));
			if (method != null)
			{
				method.Invoke(model, value == null ? null : new object[] { value });
				return true;
			}
			const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
			var field = model.GetType().GetField(name, members);
			var property = model.GetType().GetProperty(name, members);
			var command = (field != null ? field.GetValue(model) : property != null ? property.GetValue(model) : null) as Delegate;
			if (command == null) return false;
			command.DynamicInvoke(command.Method.GetParameters().Length == 0 ? new object[0] : new object[] { value });
			return true;
		}

		static bool IsCommand(Type type)
		{
			if (!typeof(Delegate).IsAssignableFrom(type)) return false;
			var invoke = type.GetMethod("Invoke");
			return invoke != null && invoke.GetParameters().Length <= 1;
		}

		void Tap(float x, float y)
		{
			var camera = SingletonBehaviour<GridCamera>.Instance;
			if (camera == null || SingletonBehaviour<GridFacade>.Instance == null)
			{
				m_out.WriteLine("no city on screen");
				return;
			}
			EngineLoop.Tap(camera.WorldToScreen(GridFacade.GridToWorld(new Vector3(x, y, 0))));
		}
	}
}
