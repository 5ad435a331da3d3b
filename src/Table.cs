using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rows laid out under this object: its children, in order.
/// </summary>
public class Table : MonoBehaviour
{
	public List<GameObject> List
	{
		get
		{
			var rows = new List<GameObject>();
			foreach (Transform child in transform)
			{
				rows.Add(child.gameObject);
			}
			return rows;
		}
	}
}
