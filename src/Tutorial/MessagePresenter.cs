
/*
 * Three message presenters, with the first, at 0, as the default.
 */
namespace President.Tutorial {
	public enum MessagePresenter {
		PENNY,
		TALKMAN,
		BILLBANKS,
	}
}
