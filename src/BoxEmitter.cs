using UnityEngine;

/// <summary>
/// The box a particle object emits in: between localMinPos and localMaxPos around the object when
/// useLocalPos is set.
/// </summary>
public class BoxEmitter : MonoBehaviour
{
	public bool useLocalPos;
	public Vector3 localMinPos;
	public Vector3 localMaxPos;
}
