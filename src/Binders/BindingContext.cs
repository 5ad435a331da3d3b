namespace President.Binders {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using UnityEngine;
	using President.ViewModels;

	/// <summary>
	/// Holds the view model of a part of the UI. The Binders below it (up to the next context) read
	/// their values from it and are refreshed, at the end of a frame in which the model changed, when
	/// one of the values they read differs; the Commanders below it raise its commands by name.
	/// </summary>
	public class BindingContext : MonoBehaviour, IViewModelHandler
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

		private ViewModel m_viewModel;
		private bool m_dirty;
		private bool m_forced;
		private readonly Dictionary<Binder, object[]> m_values = new Dictionary<Binder, object[]>();

		public ViewModel viewModel
		{
			get { return m_viewModel; }
			set { SetViewModel(value); }
		}

		public void SetViewModel(ViewModel viewModel)
		{
			if (m_viewModel != null)
			{
				m_viewModel.Unsubscribe(this);
			}

			m_viewModel = viewModel;
			m_values.Clear();

			if (m_viewModel != null)
			{
				m_viewModel.Subscribe(this);
				Refresh(true);
			}
		}

		/// <summary>
		/// Refreshes every binder at the end of the frame, whether its values changed or not.
		/// </summary>
		public void SetDirty()
		{
			m_dirty = true;
			m_forced = true;
		}

		void IViewModelHandler.OnChange()
		{
			m_dirty = true;
		}

		private void OnEnable()
		{
			if (m_viewModel != null && m_dirty)
			{
				Refresh(m_forced);
			}
		}

		private void LateUpdate()
		{
			if (m_dirty && m_viewModel != null)
			{
				Refresh(m_forced);
			}
		}

		private void OnDestroy()
		{
			if (m_viewModel != null)
			{
				m_viewModel.Unsubscribe(this);
			}
		}

		private void Refresh(bool forced)
		{
			m_dirty = false;
			m_forced = false;

			foreach (var binder in GetBinders())
			{
				var targets = binder.GetTargets().ToArray();
				var values = targets.Select(x => GetValue(x)).ToArray();

				object[] last;
				if (!forced && targets.Length > 0 && m_values.TryGetValue(binder, out last) && last.SequenceEqual(values))
				{
					continue;
				}
				m_values[binder] = values;
				binder.Refresh();
			}
		}

		/// <summary>
		/// The binders this context drives: those below it whose nearest context it is.
		/// </summary>
		private IEnumerable<Binder> GetBinders()
		{
			return GetComponentsInChildren<Binder>(true).Where(x => !x.isDiscarded && x.context == this).ToList();
		}

		/// <summary>
		/// Raises the command (a Command or CommandWithArg field, property or event of the view
		/// model, or a public method taking nothing or the argument) of that name; nothing happens
		/// when it is missing or has no handler.
		/// </summary>
		public void Invoke(string commandName, object arg = null)
		{
			var method = m_viewModel == null ? null : m_viewModel.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(x => x.Name == commandName && x.ReturnType == typeof(void) && x.GetParameters().Length <= 1);
			if (method != null)
			{
				method.Invoke(m_viewModel, method.GetParameters().Length == 0 ? null : new[] { arg });
				return;
			}

			var command = GetValue(commandName);
			if (command is Command)
			{
				((Command)command)();
			}
			else if (command is CommandWithArg)
			{
				((CommandWithArg)command)(arg);
			}
			else if (command is Action)
			{
				((Action)command)();
			}
			else if (command is Delegate)
			{
				var d = (Delegate)command;
				d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? new object[0] : new[] { arg });
			}
		}

		/// <summary>
		/// The value at a dotted path of fields and properties from the view model; null when a
		/// step is missing or null.
		/// </summary>
		public object GetValue(string path)
		{
			object current = m_viewModel;
			if (current == null || string.IsNullOrEmpty(path)) return null;

			foreach (var name in path.Split('.'))
			{
				if (current == null) return null;
				current = GetMember(current, name);
			}
			return current;
		}

		private static object GetMember(object target, string name)
		{
			for (var type = target.GetType(); type != null; type = type.BaseType)
			{
				var property = type.GetProperty(name, Members | BindingFlags.DeclaredOnly);
				if (property != null && property.GetIndexParameters().Length == 0)
				{
					return property.GetValue(target, null);
				}

				var field = type.GetField(name, Members | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					return field.GetValue(target);
				}
			}

			Debug.LogWarning(string.Format("{0} has no member {1}", target.GetType().Name, name));
			return null;
		}
	}
}
