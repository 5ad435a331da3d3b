/*
 * Serializable settings shared by building views: a set of colours and one Params object per
 * handler type. Each is created with its defaults, so none is null. Because Unity serializes the
 * class, values saved with the scene or prefab replace these defaults.
 */
using System;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// Settings shared by every building view (GridFacade.buildingParameters): colours and the
	/// prefabs and animations of each handler.
	/// </summary>
	[Serializable]
	public class BuildingParameters
	{
		[Serializable]
		public class Colors
		{
			/// <summary>
			/// Up, neutral and down share alpha 0.5 and differ only in hue.
			/// </summary>
			public Color UpEffectColor = new Color(0.3f, 0.8f, 1.0f, 0.5f);
			public Color NeutralEffectColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			public Color DownEffectColor = new Color(1.0f, 0.3f, 0.3f, 0.5f);
			/// <summary>
			/// Placable and NotPlacable share alpha 0.6 and differ in hue.
			/// </summary>
			public Color PlacableColor = new Color(0.3f, 1.0f, 0.3f, 0.6f);
			public Color NotPlacableColor = new Color(1.0f, 0.2f, 0.2f, 0.6f);
			public Color SemiTransparentColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			public Color ReservedColor = new Color(1.0f, 1.0f, 1.0f, 0.35f);
			public Color EmptyOwnerColor = new Color(0.7f, 0.7f, 0.7f, 1.0f);
		}

		public Colors color = new Colors();

		/// <summary>
		/// Each field holds the settings of the handler type it is named after.
		/// </summary>
		public BuildingAnimationPlayer.Params buildingAnimationPlayer = new BuildingAnimationPlayer.Params();
		public BuildingBarController.Params buildingBarController = new BuildingBarController.Params();
		public BuildingInfoController.Params buildingInfoController = new BuildingInfoController.Params();
		public BuildingAttackEffectController.Params attackEffectController = new BuildingAttackEffectController.Params();
		public CompleteEffectController.Params completeEffectController = new CompleteEffectController.Params();
		public BrokenController.Params brokenController = new BrokenController.Params();
		public BuyoutController.Params buyoutController = new BuyoutController.Params();
		public BadStatusInfoController.Params badStatusInfoController = new BadStatusInfoController.Params();
		public AreaEffectDisplayController.Params areaEffectDisplayController = new AreaEffectDisplayController.Params();
		public DebugHandler.Params debugHandler = new DebugHandler.Params();
	}
}
