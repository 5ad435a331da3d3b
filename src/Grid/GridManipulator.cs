/*
 * Base for the grid interaction states driven by GridFacade. It exposes the shared camera, input,
 * overlook and user data. On Awake it calls the overridable SetupInputMode, which by default sets
 * every gridInput mode flag to false, and subclasses override it to choose a layer mode and input
 * flags. ShowAllBuildings and HideAllBuildings switch the back-building view's hideWithoutRoad
 * setting.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
	[DestroyableState]
	public abstract class GridManipulator : State<GridFacade>
	{
		private static readonly Logger _logger = new Logger("ingame.grid.manipulator");
		
		public static readonly Color semitransparentColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		public static readonly Color vLineSemiColor = new Color(1.0f, 1.0f, 1.0f, 0.25f);

		/// <summary>
		/// Static and shared by every subclass; BuildingBuyEffect adds and removes its
		/// GUIEventQueue filter at this level.
		/// </summary>
		protected static FilterLevel movingPermissionLevel = FilterLevel.LEVEL_1;
		
		protected Logger logger { get { return _logger; }}
		protected GridCamera gridCamera { get { return SingletonBehaviour<GridCamera>.Instance; }}
		protected GridInput gridInput { get { return SingletonBehaviour<GridInput>.Instance; }}
		protected GridFacade facade { get { return manager; }}
		protected UserModel currentUser { get { return facade.currentUser; }}
		protected OverlookController overlook { get { return SingletonBehaviour<OverlookController>.Instance; }}
		
		protected virtual void SetupInputMode()
		{
			gridInput.SetMode (false, false, false, false, false);
		}

		private void Awake()
		{
			SetupInputMode();
		}

		protected void ShowAllBuildings()
		{
			SingletonBehaviour<BackBuildingViewManager>.Instance.hideWithoutRoad = false;
		}

		protected void HideAllBuildings()
		{
			SingletonBehaviour<BackBuildingViewManager>.Instance.hideWithoutRoad = true;
		}
	}
}
