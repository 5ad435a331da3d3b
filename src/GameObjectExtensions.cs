using UnityEngine;

/// <summary>
/// Helpers on GameObject and Transform.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// SetActive that leaves an object already in that state untouched.
	/// </summary>
	public static void SetActiveWeak(this GameObject gameObject, bool active)
	{
		if (gameObject.activeSelf != active)
		{
			gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// A copy of the prefab's object, returning the copy's component of the same type.
	/// </summary>
	public static T Instantiate<T>(this T prefab) where T : Component
	{
		return (T)Object.Instantiate(prefab);
	}

	public static void SetLayerRecursively(this GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		foreach (Transform child in gameObject.transform)
		{
			child.gameObject.SetLayerRecursively(layer);
		}
	}

	/// <summary>
	/// Puts the object and its children on the (lowest) layer of the mask.
	/// </summary>
	public static void SetLayer(this GameObject gameObject, LayerMask mask)
	{
		int bits = mask.value;
		int layer = 0;
		while (layer < 31 && (bits & (1 << layer)) == 0)
		{
			layer++;
		}
		gameObject.SetLayerRecursively(layer);
	}

	/// <summary>
	/// The component T on the object or its nearest ancestor, inactive ones included.
	/// </summary>
	public static T GetComponentInParents<T>(this GameObject gameObject) where T : Component
	{
		for (var t = gameObject.transform; t != null; t = t.parent)
		{
			var component = t.GetComponent<T>();
			if (component != null) return component;
		}
		return null;
	}

	/// <summary>
	/// The first descendant of that name, searched depth first.
	/// </summary>
	public static Transform FindRecut(Transform root, string name)
	{
		foreach (Transform child in root)
		{
			if (child.name == name) return child;

			var found = FindRecut(child, name);
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>
	/// Destroys every child.
	/// </summary>
	public static void Clear(this Transform transform)
	{
		foreach (Transform child in transform)
		{
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Parents the transform under parent at the local position, with no local rotation and unit scale.
	/// </summary>
	public static void Setup(this Transform transform, Transform parent, Vector3 localPosition)
	{
		transform.parent = parent;
		transform.localPosition = localPosition;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Sets the local position; true when it changed.
	/// </summary>
	public static bool UpdateLocalPosition(this Transform transform, Vector3 localPosition)
	{
		if (transform.localPosition == localPosition) return false;
		transform.localPosition = localPosition;
		return true;
	}

	/// <summary>
	/// Sets the local scale; true when it changed.
	/// </summary>
	public static bool UpdateLocalScale(this Transform transform, Vector3 localScale)
	{
		if (transform.localScale == localScale) return false;
		transform.localScale = localScale;
		return true;
	}

	public static void SetLocalX(this Transform transform, float x)
	{
		var p = transform.localPosition;
		p.x = x;
		transform.localPosition = p;
	}

	public static void SetLocalY(this Transform transform, float y)
	{
		var p = transform.localPosition;
		p.y = y;
		transform.localPosition = p;
	}

	public static void SetLocalZ(this Transform transform, float z)
	{
		var p = transform.localPosition;
		p.z = z;
		transform.localPosition = p;
	}

	public static void SetZ(this Transform transform, float z)
	{
		var p = transform.position;
		p.z = z;
		transform.position = p;
	}

	/// <summary>
	/// Turns the transform in its XY plane so that its up axis points at the target.
	/// </summary>
	public static void LookTarget(this Transform transform, Vector3 target)
	{
		var direction = target - transform.position;
		var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
		transform.rotation = Quaternion.Euler(0f, 0f, angle);
	}
}
