namespace President.Binders {
	using System.Collections.Generic;
	using UnityEngine;
	using President.ViewModels;

	/// <summary>
	/// Shows values of the view model of its BindingContext (the nearest one above it). The context
	/// calls Refresh when one of the values at the paths of GetTargets changed; a periodic binder
	/// refreshes every frame too.
	/// </summary>
	public abstract class Binder : MonoBehaviour
	{
		[SerializeField]
		protected bool m_periodic;

		private BindingContext m_context;

		public bool isDiscarded { get; private set; }

		public BindingContext context
		{
			get
			{
				if (m_context == null || !transform.IsChildOf(m_context.transform))
				{
					m_context = GetComponentInParent<BindingContext>();
				}
				return m_context;
			}
		}

		protected ViewModel viewModel
		{
			get { return context != null ? context.viewModel : null; }
		}

		private void Awake()
		{
			AwakeImpl();
		}

		private void Update()
		{
			if (m_periodic && !isDiscarded && viewModel != null)
			{
				Refresh();
			}
		}

		protected virtual void AwakeImpl()
		{
		}

		/// <summary>
		/// The paths of the view model values the binder shows.
		/// </summary>
		public virtual IEnumerable<string> GetTargets()
		{
			yield break;
		}

		public virtual void Refresh()
		{
		}

		/// <summary>
		/// Stops the binder: its context no longer refreshes it.
		/// </summary>
		public virtual void Discard()
		{
			isDiscarded = true;
		}

		protected object GetValue(string path)
		{
			return context != null ? context.GetValue(path) : null;
		}

		protected T GetValue<T>(string path)
		{
			var value = GetValue(path);
			return value is T ? (T)value : default(T);
		}
	}
}
