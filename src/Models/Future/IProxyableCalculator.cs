/*
 * Declares a single Setup method that receives a UserModel.
 */
using President.Models.Actions;

namespace President.Models.Future {
	public interface IProxyableCalculator {
		void Setup(UserModel user);
	}
}
