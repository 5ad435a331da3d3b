using System.Collections;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// One part of a building's view (bar, balloon, effects...). Building collects its handlers in
	/// Awake, initializes those capable of its model, and forwards the model's events to them.
	/// </summary>
	public abstract class BuildingHandler : MonoBehaviour
	{
		private static readonly Logger s_logger = new Logger("building.handler");

		private Building m_building;

		/// <summary>Frame in which the handler last got an event; see ShouldDispatch.</summary>
		public int dispatchedAt = -1;

		/// <summary>Set for handlers that are not capable of the current model.</summary>
		public bool invalidated { get; private set; }

		public Building building
		{
			get { return m_building ?? (m_building = GetComponent<Building>()); }
		}

		protected GridFacade facade
		{
			get { return SingletonBehaviour<GridFacade>.Instance; }
		}

		protected BuildingParameters parameters
		{
			get { return facade.buildingParameters; }
		}

		protected Session currentSession
		{
			get { return facade.session; }
		}

		/// <summary>The building belongs to the player who is logged in.</summary>
		protected bool isMine
		{
			get
			{
				var user = facade.loginUser;
				return user != null && building != null && user.IsOwnerOf(building.model);
			}
		}

		protected Logger logger
		{
			get { return s_logger; }
		}

		public virtual bool IsCapableFor(IBuildingModel model)
		{
			return true;
		}

		public virtual void Initialize(IBuildingModel model)
		{
		}

		/// <summary>Turns the handler off for the current model; Validate happens in Building.InitializeHandlers.</summary>
		public void Invalidate()
		{
			invalidated = true;
			enabled = false;
			OnReleaseImpl();
		}

		public virtual void OnUpdateBuilding(BuildingModel.Event evt)
		{
		}

		/// <summary>
		/// Handlers get one batch of events per frame unless they ask for every event
		/// (DispatchMultiple).
		/// </summary>
		public bool ShouldDispatch()
		{
			if (invalidated || !this) return false;
			return DispatchMultiple() || dispatchedAt != Time.frameCount;
		}

		public virtual bool DispatchMultiple()
		{
			return false;
		}

		/// <summary>The pooled building is taken into use again.</summary>
		public void OnAcquire()
		{
			invalidated = false;
			enabled = true;
			dispatchedAt = -1;
		}

		/// <summary>The building goes back to the pool.</summary>
		public void OnRelease()
		{
			OnReleaseImpl();
		}

		protected abstract void OnReleaseImpl();

		public virtual void OnTap()
		{
		}

		/// <summary>Applies a tint when this handler provides one of the building's colours.</summary>
		protected void UpdateColor(Color color, float whiteAdd, float gray)
		{
			var provider = this as IColorProvider;
			if (provider == null) return;
			provider.color.mulColor = color;
			provider.color.whiteAdd = whiteAdd;
			provider.color.gray = gray;
		}

		protected IEnumerator _Destroy(GameObject target, float delay)
		{
			yield return new WaitForSeconds(delay);
			if (target) Destroy(target);
		}
	}
}
