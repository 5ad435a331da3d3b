namespace President.Tweening {
	/// <summary>
	/// The easing curves of Methods by name (the names iTween uses too); ToMethod gives the curve.
	/// </summary>
	public enum EaseType {
		linear,
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInBack, easeOutBack, easeInOutBack,
	}
}
