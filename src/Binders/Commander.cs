namespace President.Binders {
	using UnityEngine;

	/// <summary>
	/// Raises the command at m_command of the view model of its BindingContext.
	/// </summary>
	public class Commander : MonoBehaviour
	{
		[SerializeField]
		protected string m_command;

		protected void Invoke()
		{
			var context = GetComponentInParent<BindingContext>();
			if (context != null)
			{
				context.Invoke(m_command);
			}
		}
	}
}
