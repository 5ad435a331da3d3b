using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// The colours the city is drawn with (buildings, roads, background), each a multiplied
	/// colour, an added colour and a gray amount, handed to the shaders as globals.
	/// </summary>
	public class GlobalEnvironmentColor : MonoBehaviour
	{
		public Color normalColor = Color.white;
		public Color normalColorAdd = Color.black;
		public float normalColorMono;
		public Color roadColor = Color.white;
		public Color roadColorAdd = Color.black;
		public float roadColorMono;
		public Color bgColor = Color.white;
		public Color bgColorAdd = Color.black;
		public float bgColorMono;

		private void LateUpdate()
		{
			Shader.SetGlobalColor("_PresidentNormalColor", normalColor);
			Shader.SetGlobalColor("_PresidentNormalColorAdd", normalColorAdd);
			Shader.SetGlobalFloat("_PresidentNormalColorMono", normalColorMono);
			Shader.SetGlobalColor("_PresidentRoadColor", roadColor);
			Shader.SetGlobalColor("_PresidentRoadColorAdd", roadColorAdd);
			Shader.SetGlobalFloat("_PresidentRoadColorMono", roadColorMono);
			Shader.SetGlobalColor("_PresidentBGColor", bgColor);
			Shader.SetGlobalColor("_PresidentBGColorAdd", bgColorAdd);
			Shader.SetGlobalFloat("_PresidentBGColorMono", bgColorMono);
		}
	}
}
