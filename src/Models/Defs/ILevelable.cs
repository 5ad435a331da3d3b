
/*
 * Pairs a current integer value and a target integer value with an untyped tag object.
 */
namespace President.Models.Defs {
	public interface ILevelable {
		int GetValue();
		int GetTargetValue();
		object tag {get;}
	}
}
