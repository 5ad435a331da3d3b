/*
 * Base for states that fetch one API response on Enter and pass it to HandleResponse. In debug
 * mode the API is skipped and CreateDebugResponse feeds HandleResponse instead.
 */
using UnityEngine;
using President.Networking;

namespace President.App.MainStates
{
	public abstract class SingleApiState<T> : Base
	{
		protected SingleApiState() { }

		public bool m_debug { get; set; }
		public override void Enter()
		{
			base.Enter();

			if (m_debug)
			{
				HandleResponse(CreateDebugResponse());
			}
			else
			{
				ProcessApi(CreateApi(), HandleResponse);
			}
		}
		protected abstract Api<T> CreateApi();

		protected abstract void HandleResponse(T response);

		/// <summary>
		/// Defaults to default(T), so a subclass used in debug mode gets null or zero unless it
		/// overrides this.
		/// </summary>
		protected virtual T CreateDebugResponse()
		{
			return default(T);
		}

		public void SetDebug(bool debug)
		{
			m_debug = debug;
		}
	}


}
