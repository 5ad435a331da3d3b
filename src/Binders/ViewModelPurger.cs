/*
 * When this object is disabled, unbinds every BindingContext below it, inactive ones included, by
 * setting its view model to null.
 */
namespace President.Binders {
	using UnityEngine;
	using System.Linq;
	using President;

	/// <summary>
	/// 子のViewModelを削除する
	/// </summary>
	public class ViewModelPurger : MonoBehaviour
	{
		void OnDisable()
		{
			var contexts = GetComponentsInChildren(typeof(BindingContext), true).Cast<BindingContext>();
			foreach (var context in contexts) {
				// GetComponentsInChildren also returns this object's own contexts, which stay
				// bound.
				if (context.gameObject != gameObject) {
					/// バインドを切る
					context.SetViewModel(null);
				}
			}
		}
	}
}
