/*
 * Puts the Texture2D found at m_targetPath on this object's renderer material; a null or
 * non-texture value leaves the material unchanged.
 */
namespace President.Binders {
	using UnityEngine;
	using System.Collections.Generic;

	/// <summary>
	/// バインダーでテクスチャを渡す
	/// </summary>
	public class TextureBinder : Binder
	{
		[SerializeField]
		protected string m_targetPath;

		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}
	
		public override void Refresh()
		{
			var value = GetValue(m_targetPath) as Texture2D;
			if (value != null) {	
				renderer.material.mainTexture = value;
			}
		}
	}
}
