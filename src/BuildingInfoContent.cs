/*
 * Describes one block of the building info panel: the tag BuildingInfo selects it by, and the size
 * used to stack it and size the panel. The size is drawn as a wire box in the scene view.
 */
using UnityEngine;

public class BuildingInfoContent : MonoBehaviour
{
	[SerializeField]
	protected string m_tag;

	[SerializeField]
	protected Vector2 m_size = new Vector2(300, 100);

	public Vector2 size
	{
		get { return m_size; }
	}

	/// <summary>
	/// This property hides the tag inherited from Component, so lookups through BuildingInfoContent
	/// read m_tag, not the GameObject tag.
	/// </summary>
	public string tag
	{
		get { return m_tag; }
	}

	protected void OnDrawGizmos()
	{
		// Drawing in local space makes the box follow the block's position, rotation and scale.
		Gizmos.matrix=transform.localToWorldMatrix;
		Gizmos.DrawWireCube( Vector3.zero, m_size);
		
	}
}
