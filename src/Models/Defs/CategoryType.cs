/*
 * Four categories in declaration order: STORE is the default 0 and GACHAEVENT is 3.
 */
namespace President.Models.Defs {
	public enum CategoryType {
		STORE,
		EVENT,
		GACHA,
		GACHAEVENT,
	}
}
