/*
 * Two kinds: PROMOTION takes value 0 and RANKUP takes value 1.
 */
namespace President.Models.Defs {
	public enum BuildingPromotionType {
		PROMOTION,
		RANKUP,
	}
}
