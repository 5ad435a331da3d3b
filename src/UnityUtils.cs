using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Coroutine helpers run on a host MonoBehaviour, and small engine helpers.
/// </summary>
public static class UnityUtils
{
	public static Coroutine WaitWhile(this MonoBehaviour host, Func<bool> condition)
	{
		return host.StartCoroutine(_WaitWhile(condition));
	}

	public static Coroutine WaitUntil(this MonoBehaviour host, Func<bool> condition)
	{
		return host.StartCoroutine(_WaitWhile(() => !condition()));
	}

	/// <summary>
	/// Waits until the condition holds or the timeout (seconds) has passed, whichever is first.
	/// </summary>
	public static Coroutine WaitUntilOrTimeout(this MonoBehaviour host, Func<bool> condition, float timeout)
	{
		var until = Time.realtimeSinceStartup + timeout;
		return host.StartCoroutine(_WaitWhile(() => !condition() && Time.realtimeSinceStartup < until));
	}

	private static IEnumerator _WaitWhile(Func<bool> condition)
	{
		while (condition())
		{
			yield return null;
		}
	}

	public static Coroutine InvokeAfterSeconds(this MonoBehaviour host, float seconds, Action action)
	{
		return host.StartCoroutine(_InvokeAfterSeconds(seconds, action));
	}

	private static IEnumerator _InvokeAfterSeconds(float seconds, Action action)
	{
		if (seconds > 0)
		{
			yield return new WaitForSeconds(seconds);
		}
		action();
	}

	public static Coroutine InvokeAfterFrame(this MonoBehaviour host, Action action)
	{
		return host.StartCoroutine(_InvokeAfterFrame(action));
	}

	private static IEnumerator _InvokeAfterFrame(Action action)
	{
		yield return null;
		action();
	}

	/// <summary>
	/// Runs the action once the coroutine, yield instruction or enumerator has finished.
	/// </summary>
	public static Coroutine InvokeAfterCoroutine(this MonoBehaviour host, object routine, Action action)
	{
		return host.StartCoroutine(_InvokeAfterCoroutine(routine, action));
	}

	private static IEnumerator _InvokeAfterCoroutine(object routine, Action action)
	{
		yield return routine;
		action();
	}

	/// <summary>
	/// Runs the routine and then the finalizer, with the exception that ended the routine (null
	/// when it ran to its end).
	/// </summary>
	public static Coroutine StartCoroutineWithFinalizer(this MonoBehaviour host, IEnumerator routine, Action<Exception> finalizer)
	{
		return host.StartCoroutine(_WithFinalizer(routine, finalizer));
	}

	private static IEnumerator _WithFinalizer(IEnumerator routine, Action<Exception> finalizer)
	{
		while (true)
		{
			object current;
			try
			{
				if (!routine.MoveNext()) break;
				current = routine.Current;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				finalizer(e);
				yield break;
			}
			yield return current;
		}
		finalizer(null);
	}

	/// <summary>
	/// Instantiates the original and returns the copy as T: the copy itself, or its component T
	/// when the original is a GameObject.
	/// </summary>
	public static T Instantiate<T>(Object original) where T : Object
	{
		var copy = Object.Instantiate(original);
		var result = copy as T;
		if (result != null) return result;

		var gameObject = copy as GameObject;
		if (gameObject != null && typeof(Component).IsAssignableFrom(typeof(T)))
		{
			return (T)(Object)gameObject.GetComponent(typeof(T));
		}
		return null;
	}

	/// <summary>
	/// A random element; default when there is none.
	/// </summary>
	public static T Choose<T>(this IEnumerable<T> source, System.Random random = null)
	{
		var list = source as IList<T> ?? source.ToList();
		if (list.Count == 0) return default(T);

		var index = random != null ? random.Next(list.Count) : UnityEngine.Random.Range(0, list.Count);
		return list[index];
	}

	public static Vector3 ToVector3(this Vector2 v)
	{
		return new Vector3(v.x, v.y, 0f);
	}

	public static AsyncOperation UnloadUnusedAssets()
	{
		return Resources.UnloadUnusedAssets();
	}
}
