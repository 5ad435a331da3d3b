using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;

namespace President{
public class StaticSerializableAttribute : Attribute{
	public StaticSerializableAttribute(){
	}
}

public class SubClassTable{

	static Dictionary<object,Type> table;
	static Dictionary<Type,Type> superTable;

	/// <summary>
	/// Lookup failures are rethrown while validation is enabled; otherwise they are logged and null
	/// is returned, so callers must handle a null type.
	/// </summary>
	public static Type GetClass(SuperClassAttribute attr,object label){
		try{
			return GetClass(attr.targetEnum,label);
		}catch(Exception e){
			if(ValidationContext.enabled){
				throw e;
			}
			ExceptionDebugger.DetectUnsupportedException(e);
			Debug.LogError(string.Format("label: {0} not found on {1},{2}",label,attr.targetEnum,e));
			return null;
		}
	}

	/// <summary>
	/// The targetEnum argument is ignored; labels share one table across all enums, so equal labels
	/// from different enums map to one entry.
	/// </summary>
	public static Type GetClass(Type targetEnum, object label){
		if(table == null)
			table = GenerateSubClasses();
		// Throws KeyNotFoundException for an unknown label.
		return table[label];
	}

	/// <summary>
	/// Filters by the label's runtime type, so only labels boxed as exactly targetEnum are yielded.
	/// </summary>
	public static IEnumerable<Type> GetClasses(Type targetEnum){
		if(table == null)
			table = GenerateSubClasses();
		foreach(var kv in table)
			if(kv.Key.GetType() == targetEnum)
				yield return kv.Value;
	}

	public static Type GetSuperClass(Type targetEnum){
		if(superTable == null)
			superTable = GenerateSuperClasses();
		// Throws KeyNotFoundException when no type carries a SuperClassAttribute for this enum.
		return superTable[targetEnum];
	}

	public static IEnumerable<System.Reflection.Assembly> GetTargetAssemblies(){
		yield return System.Reflection.Assembly.GetExecutingAssembly();
	}

	public static Dictionary<Type,Type> GenerateSuperClasses(){
		var ret = new Dictionary<Type,Type>();
		foreach(var asm in GetTargetAssemblies())
		foreach(System.Type type in asm.GetTypes()){
			var attr = (SuperClassAttribute)type.GetCustomAttributes(typeof(SuperClassAttribute),false).FirstOrDefault();
			if(attr != null){
				ret[attr.targetEnum] = type;
			}
		}
		return ret;
	}

	/// <summary>
	/// Scans only the executing assembly; a duplicate label silently keeps the last type seen.
	/// </summary>
	public static Dictionary<object,Type> GenerateSubClasses(){
		var ret = new Dictionary<object,Type>();
		foreach(var asm in GetTargetAssemblies())
		foreach(System.Type type in asm.GetTypes()){
			var attr = (SubClassAttribute)type.GetCustomAttributes(typeof(SubClassAttribute),false).FirstOrDefault();
			if(attr != null){
				ret[attr.label] = type;
			}
		}
		return ret;
	}
}

}
