/*
 * Declares read-only building descriptors: display text, rarity, rank, type, image and sound,
 * active and passive skills, needed items, product count and movability. It has getters only, so
 * nothing can be assigned through this interface.
 */
using System.Collections.Generic;

namespace President.Models.Defs.Internals {
	public interface IBuildingBaseParameter {
		string name {get;}
		string description {get;}
		int rarity {get;}
		int rank {get;}
		BuildingTypeDef type {get;}
		int displayEffect {get;}
		bool isSpecial {get;}
		string sound {get;}
		GraphicsResourceRepresentation image {get; }
		BuildingActiveSkill activeSkill { get; }
		List<BuildingPassiveSkill> passiveSkills { get; }
		int productItemNum {get;}
		List<BuildingDeleteItemDef> needItems { get; }
		bool isMoveable { get; }
	}
}
