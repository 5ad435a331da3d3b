using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// A component under GridFacade that GridFacade hands every event of the session's building
	/// collection to.
	/// </summary>
	public abstract class BuildingsEventHandler : MonoBehaviour
	{
		protected GridFacade facade
		{
			get { return SingletonBehaviour<GridFacade>.Instance; }
		}

		public abstract void HandleEvent(Buildings.Event evt);
	}
}
