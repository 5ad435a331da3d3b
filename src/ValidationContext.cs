using System;
using System.Collections.Generic;
using UnityEngine;

namespace President{
/// <summary>
/// A validation pass over a data load. While it runs (Start to Finish), ObjSerializer hands it
/// every IValidatable it reads and SubClassTable throws on unknown labels instead of logging
/// them; Finish runs Validate on what was collected, once the whole load is in place, and logs
/// each failure.
/// </summary>
public class ValidationContext{
	public static bool enabled;

	// Filled from the loader threads.
	static readonly List<IValidatable> collected = new List<IValidatable>();

	public static void Collect(IValidatable target){
		lock(collected)
			collected.Add(target);
	}

	public void Start(){
		lock(collected)
			collected.Clear();
		enabled = true;
	}

	public void Finish(){
		enabled = false;
		IValidatable[] targets;
		lock(collected){
			targets = collected.ToArray();
			collected.Clear();
		}
		int failures = 0;
		foreach(var target in targets){
			try{
				target.Validate();
			}catch(Exception e){
				failures++;
				Debug.LogError(string.Format("validation failed on {0}: {1}", target.GetType().Name, e));
			}
		}
		Debug.Log(string.Format("validated {0} objects, {1} failed", targets.Length, failures));
	}
}
}
