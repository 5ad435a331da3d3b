using System.Linq;
using UnityEngine;

/// <summary>
/// SetText on text meshes: through the object's TextMeshHelper when it has one (format, line
/// breaks, outline), else with the LineBreak of the object applied.
/// </summary>
public static class TextMeshHelperExtensions
{
	public static bool SetText(this TextMesh mesh, string value, string referenceText = "")
	{
		if (mesh == null) return false;

		var helper = mesh.GetComponent<TextMeshHelper>();
		if (helper != null) return helper.SetText(value, referenceText);

		mesh.text = Process(mesh, value, referenceText);
		return true;
	}

	public static bool SetText(this tk2dTextMesh mesh, string value, string referenceText = "")
	{
		if (mesh == null) return false;

		var helper = mesh.GetComponent<TextMeshHelper>();
		if (helper != null) return helper.SetText(value, referenceText);

		mesh.text = Process(mesh, value, referenceText);
		return true;
	}

	/// <summary>
	/// The number of line breaks the text gets once wrapped for this mesh.
	/// </summary>
	public static int GetTextLineNum(this TextMesh mesh, string value, string referenceText)
	{
		return Process(mesh, value, referenceText).Count(c => c == '\n');
	}

	private static string Process(Component mesh, string value, string referenceText)
	{
		var lineBreak = mesh.GetComponent<President.UI.LineBreak>();
		return lineBreak != null ? lineBreak.GetProcessedText(value, referenceText, int.MaxValue) : value;
	}
}
