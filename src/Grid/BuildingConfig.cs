using President.Models;

namespace President.Grid
{
	/// <summary>
	/// How GridFacade.CreateBuilding sets up a view. unpack loads the building's sprites as they
	/// are instead of packing them into the shared atlases, for views that live only briefly.
	/// </summary>
	public class BuildingConfig
	{
		/// <summary>A view of the session's building, kept on the grid.</summary>
		public static readonly BuildingConfig Normal = new BuildingConfig(false);

		/// <summary>A copy made outside the grid's bookkeeping, such as the flight into storage.</summary>
		public static readonly BuildingConfig External = new BuildingConfig(true);

		/// <summary>A copy shown while an effect plays.</summary>
		public static readonly BuildingConfig Effect = new BuildingConfig(true);

		public BuildingConfig(bool unpack)
		{
			this.unpack = unpack;
		}

		public bool unpack { get; private set; }

		/// <summary>The configuration of a model's own view; temporary models are not packed.</summary>
		public static BuildingConfig GetNormal(IBuildingModel model)
		{
			return model is BuildingModel ? Normal : External;
		}
	}
}
