/*
 * A deck entry built only from a parameter definition, with no placed-building reference.
 */
using President.Models.Defs;

namespace President.ViewModels
{
	public class StorageTargetBuildingViewModel : TargetBuildingViewModel
	{
		public StorageTargetBuildingViewModel (DeckViewModel parent, BuildingParameterDef def) : base (parent, def)
		{
		}
	}
}
