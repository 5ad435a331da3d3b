/*
 * Pairs a deck entry with a reference to a placed building. The reference is built either from the
 * building model, which also supplies its own parameter definition, or from a hash plus a
 * separately given definition.
 */
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	public class FieldTargetBuildingViewModel : TargetBuildingViewModel
	{
		CollectionManager<BuildingModel>.Ref m_building;

		public FieldTargetBuildingViewModel (DeckViewModel parent, BuildingModel model) : base (parent, model.buildingParam)
		{
			m_building = new CollectionManager<BuildingModel>.Ref (model);
		}

		public FieldTargetBuildingViewModel (DeckViewModel parent, string hash, BuildingParameterDef param) : base (parent, param)
		{
			m_building = new CollectionManager<BuildingModel>.Ref (hash);
		}

		public CollectionManager<BuildingModel>.Ref building
		{
			get { return m_building; }
		}
	}
}
