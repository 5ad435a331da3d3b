// Part of the stand-in for Unity's player: one run of the game. It sets up the run (data folder, log, server
// stand-in, hosts, the server's key), loads "main", then runs frames in real time, reports what Main and the
// panel manager do, and turns typed lines into taps.
using System;
using System.Collections.Generic;
using System.Diagnostics;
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

		readonly TextWriter m_out;
		readonly bool m_verbose;
		readonly string m_data;
		StreamWriter m_log;
		IDisposable m_server;

		PanelManager m_panelManager;
		readonly List<Panel> m_panels = new List<Panel>();  // shown, topmost first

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
					Handle(line.Trim());
				}

				EngineLoop.Step(FrameSeconds);
				Watch();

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
		}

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
			if (words[0] == "tap" && words.Length == 3 && int.TryParse(words[1], out var x) && int.TryParse(words[2], out var y))
			{
				Tap(x, y);
				return;
			}
			if (line == "status")
			{
				Status();
				return;
			}

			foreach (var context in Contexts())
			{
				if (Commands(context).Contains(line))
				{
					context.Invoke(line);
					return;
				}
			}
			var top = TopPanel();
			var message = top == null ? null : Messages(top).FirstOrDefault(m => m.Name == line);
			if (message != null)
			{
				// A button sends its message with itself; there is no button object here.
				message.Invoke(top, message.GetParameters().Length == 0 ? null : new object[] { null });
				return;
			}

			var known = Contexts().SelectMany(Commands).ToList();
			if (top != null) known.AddRange(Messages(top).Select(m => m.Name));
			known = known.Distinct().ToList();
			known.Add("tap X Y");
			known.Add("status");
			known.Add("quit");
			m_out.WriteLine("commands: " + string.Join(", ", known));
		}

		// What the player sees of the city's user: its money, level and buildings, and the topmost panel.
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
			m_out.WriteLine(string.Format("status: coin={0} gold={1} point={2} level={3} buildings={4} storage={5} panel={6}",
				user.coin, user.gold, user.battlePoint, user.level != null ? user.level.value : 0,
				session.buildings.Count(b => b.IsOwned(user)), user.storageBuildings.Sum(b => (int)b.count),
				top != null ? NameOf(top) : "none"));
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
					if (parameters.Length > 1 || (parameters.Length == 1 && !parameters[0].ParameterType.IsAssignableFrom(typeof(ButtonBase)))) continue;
					if (seen.Add(method.Name)) yield return method;
				}
			}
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
			}
			var hud = GameUI.Instance;
			if (hud != null && hud.gameObject.activeInHierarchy)
			{
				var context = hud.GetComponent<BindingContext>();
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
			return names;
		}

		static bool IsCommand(Type type)
		{
			if (!typeof(Delegate).IsAssignableFrom(type)) return false;
			var invoke = type.GetMethod("Invoke");
			return invoke != null && invoke.GetParameters().Length <= 1;
		}

		void Tap(int x, int y)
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
