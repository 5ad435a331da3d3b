
/*
 * Declares a settable integer offset and limit pair for implementing types.
 */
namespace President.Models.Apis {
	public interface IHasLimitOffset {
		int offset {get;set;}
		int limit {get;set;}
	}
}
