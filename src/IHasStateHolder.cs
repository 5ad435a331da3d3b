/*
 * Contract for objects that hand out their IStateHolder through a method.
 */
using UnityEngine;

namespace President {
	public interface IHasStateHolder {
		IStateHolder GetStateHolder();
	}
}
