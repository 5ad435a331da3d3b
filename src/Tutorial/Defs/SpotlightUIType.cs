/*
 * Names UI elements such as bars, buttons and lists for tutorial spotlighting. COIN_BAR is 0 and
 * each later member counts up by one, so inserting a member mid-list renumbers all the members
 * after it.
 */
namespace President.Tutorial.Defs {
	public enum SpotlightUIType {
		COIN_BAR,
		SUPPORT_INFO_BAR,
		BUILD_BUTTON,
		MISSION_BUTTON,
		CRYSTAL_BAR,
		PEOPLE_BAR,
		RANKUP_ITEM_LIST,
		MAP_BUTTON,
		VIEW_BUTTON,
		PVP_BUTTON,
		STORAGE_BUTTON,
		FRIEND_LIST,

		MY_COMPANY_BUTTON,
		ENEMY_COMPANY_BUTTON,
		ATTACKER_SELECTOR_KNOB,
		ATTACKER_ICON,
		ATTACK_BUTTON,

		DECK_BUTTON,
		DECK_RANDOM_BUTTON,
		DECK_OK_BUTTON,
		TUTORIAL_BUTTON,
		TO_RIVAL_BUTTON,
		RIVAL_LIST,

		PRODUCE_ATTACKER_BUTTON,
		BUY_COIN_BUTTON,
		BUY_COIN,
		DEVELOPMENT_POINT,
	}
}
