using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using President.Models;

namespace President{
public class StaticSerializableAttribute : Attribute{
	public string name;

	public bool NeedValidation { get; set; } = true;
	public bool Compress { get; set; }

	public StaticSerializableAttribute(){
	}

	public StaticSerializableAttribute(string name){
		this.name = name;
	}
}

/// <summary>
/// Turns plain trees (dictionaries, lists, strings, numbers, bools, null) read through an
/// IDeserializationRoot into game objects, and game objects back into plain trees. A class is
/// filled by its own Deserialize (IStaticSerializable, IObjDeserializable) or else by reflection
/// over its [SerializableField] fields; a class under a [SuperClass] is chosen by the label in
/// the node's type field. Safe to call from several threads.
/// </summary>
public static class ObjSerializer{

	// A [SerializableField] field with its key and how it may be missing.
	class FieldEntry{
		public FieldInfo field;
		public string name;
		public DicKey key;
		public OptionalAttribute optional;
		public bool dontSerialize;
	}

	// What reflection tells about a class, worked out once per type.
	class ClassEntry{
		public FieldEntry[] fields;
		public SuperClassAttribute superClass;
		public DicKey superClassKey;
		public SubClassAttribute subClass;
	}

	static readonly ConcurrentDictionary<Type,ClassEntry> classes = new ConcurrentDictionary<Type,ClassEntry>();
	// How many objects of each type the reflection path filled since the last Dump.
	static readonly ConcurrentDictionary<Type,int> reflectionCounts = new ConcurrentDictionary<Type,int>();

	public static T Deserialize<T>(IDeserializationRoot root, SerializationContext ctx = null){
		return (T)DeserializeImpl(ctx, typeof(T), root);
	}

	public static object Deserialize(Type type, IDeserializationRoot root){
		return DeserializeImpl(null, type, root);
	}

	/// <summary>
	/// Reads the current node as type. A null node gives null, or the default of a value type.
	/// target, when given, is the instance a class node fills instead of a new one.
	/// </summary>
	public static object DeserializeImpl(SerializationContext ctx, Type type, IDeserializationRoot root, object target = null){
		if(root.isNull)
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		if(type.IsEnum)
			return DeserializeEnum(ctx, type, root);
		switch(Type.GetTypeCode(type)){
		case TypeCode.String: return root.stringValue;
		case TypeCode.Int32: return root.intValue;
		case TypeCode.Int64: return root.longValue;
		case TypeCode.Single: return root.floatValue;
		case TypeCode.Double: return root.doubleValue;
		case TypeCode.Boolean: return root.boolValue;
		case TypeCode.DateTime: return DeserializeDateTime(ctx, type, root);
		}
		if(type.IsPrimitive)
			return Convert.ChangeType(root.rawValue, type, CultureInfo.InvariantCulture);
		if(type == typeof(TimeSpan))
			return DeserializeTimeSpan(ctx, type, root);
		if(type == typeof(object))
			return root.rawValue;
		// Binary data: bytes from msgpack, Base64 text from JSON.
		if(type == typeof(byte[]) && root.rawValue is byte[])
			return root.rawValue;
		if(type == typeof(byte[]) && root.isString)
			return Convert.FromBase64String(root.stringValue);
		if(type.IsArray){
			var list = DeserializeList(ctx, typeof(List<>).MakeGenericType(type.GetElementType()), root);
			var array = Array.CreateInstance(type.GetElementType(), list.Count);
			list.CopyTo(array, 0);
			return array;
		}
		if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			return DeserializeList(ctx, type, root);
		// A reference to a def row is written as the row's id.
		if(typeof(Ref).IsAssignableFrom(type) && !typeof(IObjDeserializable).IsAssignableFrom(type))
			return Activator.CreateInstance(type, new XorInt(root.intValue, ctx));
		return DeserializeObject(ctx, type, root, target);
	}

	public static object DeserializeIObjSerializable(SerializationContext ctx, Type type, IDeserializationRoot root, object target = null){
		return DeserializeObject(ctx, type, root, target);
	}

	public static object DeserializeIStaticSerializable(SerializationContext ctx, Type type, IDeserializationRoot root, object target = null){
		return DeserializeObject(ctx, type, root, target);
	}

	/// <summary>
	/// Reads a class (or struct) node: picks the subclass its label names when type is under a
	/// [SuperClass], makes the instance, and fills it. Returns null when the label names no known
	/// subclass and validation is off (SubClassTable logs it).
	/// </summary>
	public static object DeserializeObject(SerializationContext ctx, Type type, IDeserializationRoot root, object target = null){
		if(root.isNull)
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		var concrete = target != null ? target.GetType() : ChooseClass(type, root);
		if(concrete == null)
			return null;
		var obj = target ?? Create(concrete, type);
		if(obj is IStaticSerializable)
			((IStaticSerializable)obj).Deserialize(ctx, root);
		else if(obj is IObjDeserializable)
			((IObjDeserializable)obj).Deserialize(ctx, root);
		else
			DeserializeByReflection(ctx, obj, root);
		var handler = obj as IDeserializationHandler;
		if(handler != null)
			handler.OnDeserialize();
		if(ValidationContext.enabled && obj is IValidatable)
			ValidationContext.Collect((IValidatable)obj);
		return obj;
	}

	/// <summary>
	/// Fills target from the dictionary node: each [SerializableField] field from the value under
	/// its key. A missing key is an error unless the field is [Optional]; an optional field with
	/// generateDefault that is still null gets a new instance.
	/// </summary>
	public static void DeserializeByReflection(SerializationContext ctx, object target, IDeserializationRoot root){
		var type = target.GetType();
		reflectionCounts.AddOrUpdate(type, 1, (t, n) => n + 1);
		foreach(var f in GetClass(type).fields){
			if(root.TryPush(f.key)){
				try{
					f.field.SetValue(target, DeserializeImpl(ctx, f.field.FieldType, root));
				}catch(Exception e){
					throw new SerializationException(string.Format("{0}.{1} ({2}): {3}", type.Name, f.name, f.field.FieldType, e.Message), e);
				}
				root.Pop();
			}else if(f.optional == null){
				throw new SerializationException(string.Format("{0}: missing required key '{1}' ({2})", type.Name, f.name, f.field.FieldType));
			}
			if(f.optional != null && f.optional.generateDefault && f.field.GetValue(target) == null)
				f.field.SetValue(target, Activator.CreateInstance(f.field.FieldType, true));
		}
	}

	/// <summary>
	/// A name or a number of the enum; the result is the boxed enum value. target is not used
	/// (generated code passes null).
	/// </summary>
	public static object DeserializeEnum(SerializationContext ctx, Type type, IDeserializationRoot root, object target = null){
		if(!root.isString)
			return Enum.ToObject(type, root.longValue);
		object value;
		if(!Enum.TryParse(type, root.stringValue, out value))
			throw new SerializationException(string.Format("'{0}' is not a member of {1}", root.stringValue, type));
		return value;
	}

	/// <summary>
	/// Seconds since 1970-01-01 UTC, as a UTC time. Seconds at or past DateTime.MaxValue give
	/// DateTime.MaxValue (DateTimeUtil.Never), which Serialize writes truncated.
	/// </summary>
	public static object DeserializeDateTime(SerializationContext ctx, Type type, IDeserializationRoot root){
		var seconds = root.longValue;
		return seconds >= UnixSeconds(DateTime.MaxValue) ? DateTime.MaxValue : DateTimeUtil.FromUnixTimeStamp(seconds);
	}

	/// <summary>
	/// A duration in seconds (fractions allowed).
	/// </summary>
	public static TimeSpan DeserializeTimeSpan(SerializationContext ctx, Type type, IDeserializationRoot root){
		return TimeSpan.FromSeconds(root.doubleValue);
	}

	/// <summary>
	/// Makes the plain tree of obj: IObjSerializable gives its own, lists become List&lt;object&gt;,
	/// dictionaries Dictionary&lt;string,object&gt;, enums their names, DateTime Unix seconds,
	/// TimeSpan seconds, a def reference its id, and other classes a dictionary of their
	/// [SerializableField] fields (less [DontSerialize] ones) with the [SubClass] label under the
	/// [SuperClass] field name.
	/// </summary>
	public static object Serialize(object obj, SerializationContext ctx = null){
		if(obj == null || obj is string || obj is byte[] || obj.GetType().IsPrimitive)
			return obj;
		if(obj is IObjSerializable)
			// What an IObjSerializable returns may still hold enums and the like.
			return Serialize(((IObjSerializable)obj).Serialize(ctx), ctx);
		if(obj is Enum)
			return obj.ToString();
		if(obj is DateTime)
			return UnixSeconds((DateTime)obj);
		if(obj is TimeSpan)
			return ((TimeSpan)obj).TotalSeconds;
		if(obj is ScalableTimeSpan)
			return ((ScalableTimeSpan)obj).TotalSeconds;
		if(obj is Ref)
			return ((Ref)obj).id;
		if(obj is IDictionary){
			var dic = new Dictionary<string,object>();
			foreach(DictionaryEntry entry in (IDictionary)obj)
				dic[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = Serialize(entry.Value, ctx);
			return dic;
		}
		if(obj is IEnumerable){
			var list = new List<object>();
			foreach(var item in (IEnumerable)obj)
				list.Add(Serialize(item, ctx));
			return list;
		}
		var type = obj.GetType();
		var cls = GetClass(type);
		var ret = new Dictionary<string,object>();
		foreach(var f in cls.fields)
			if(!f.dontSerialize)
				ret[f.name] = Serialize(f.field.GetValue(obj), ctx);
		if(cls.superClass != null && cls.subClass != null && !ret.ContainsKey(cls.superClass.fieldName)){
			var label = Enum.ToObject(cls.superClass.targetEnum, cls.subClass.label);
			ret[cls.superClass.fieldName] = cls.superClass.kind == SuperClassAttribute.Type.INT ? (object)Convert.ToInt64(label) : label.ToString();
		}
		return ret;
	}

	/// <summary>
	/// Logs how many objects of each type were filled by reflection (types with no generated
	/// Deserialize) since the last call, and starts the count again.
	/// </summary>
	public static void Dump(){
		var counts = reflectionCounts.ToArray();
		reflectionCounts.Clear();
		Debug.Log(string.Format("ObjSerializer: {0} types filled by reflection\n{1}", counts.Length,
			string.Join("\n", counts.OrderByDescending(x => x.Value).Select(x => x.Key.FullName + ": " + x.Value).ToArray())));
	}

	static IList DeserializeList(SerializationContext ctx, Type listType, IDeserializationRoot root){
		var elementType = listType.GetGenericArguments()[0];
		int count = root.listCount;
		var list = (IList)Activator.CreateInstance(listType, count);
		for(int i = 0; i < count; i++){
			root.Push(i);
			list.Add(DeserializeImpl(ctx, elementType, root));
			root.Pop();
		}
		return list;
	}

	// The class the node's label names when type is under a [SuperClass]; type itself when the
	// node has no label.
	static Type ChooseClass(Type type, IDeserializationRoot root){
		var cls = GetClass(type);
		if(cls.superClass == null || !root.isDictionary || !root.ContainsKey(cls.superClassKey))
			return type;
		root.Push(cls.superClassKey);
		object label;
		if(!root.isString)
			label = Enum.ToObject(cls.superClass.targetEnum, root.longValue);
		else if(!Enum.TryParse(cls.superClass.targetEnum, root.stringValue, out label))
			// An unknown name is looked up as it is, so SubClassTable reports it.
			label = root.stringValue;
		root.Pop();
		var concrete = SubClassTable.GetClass(cls.superClass, label);
		if(concrete != null && !type.IsAssignableFrom(concrete))
			throw new SerializationException(string.Format("label {0} names {1}, which is not a {2}", label, concrete, type));
		return concrete;
	}

	static object Create(Type concrete, Type declared){
		if(concrete.IsAbstract || concrete.IsInterface)
			throw new SerializationException(string.Format("cannot make {0}: it is abstract and the data names no subclass", declared));
		return Activator.CreateInstance(concrete, true);
	}

	static long UnixSeconds(DateTime time){
		if(time.Kind == DateTimeKind.Local)
			time = time.ToUniversalTime();
		return (time.Ticks - DateTime.UnixEpoch.Ticks) / TimeSpan.TicksPerSecond;
	}

	static ClassEntry GetClass(Type type){
		return classes.GetOrAdd(type, MakeClass);
	}

	static ClassEntry MakeClass(Type type){
		var cls = new ClassEntry();
		var fields = new List<FieldEntry>();
		// Base classes first, each with its own private fields.
		var chain = new List<Type>();
		for(var t = type; t != null && t != typeof(object); t = t.BaseType)
			chain.Insert(0, t);
		foreach(var t in chain){
			if(cls.superClass == null)
				cls.superClass = (SuperClassAttribute)Attribute.GetCustomAttribute(t, typeof(SuperClassAttribute), false);
			foreach(var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
				var attr = (SerializableFieldAttribute)Attribute.GetCustomAttribute(field, typeof(SerializableFieldAttribute));
				if(attr != null)
					fields.Add(new FieldEntry{
						field = field,
						name = attr.name,
						key = new DicKey(attr.name),
						optional = (OptionalAttribute)Attribute.GetCustomAttribute(field, typeof(OptionalAttribute)),
						dontSerialize = Attribute.IsDefined(field, typeof(DontSerializeAttribute)),
					});
			}
		}
		// A plain class with no [SerializableField] at all is read and written by its public
		// fields, each under its own name and optional.
		if(fields.Count == 0)
			foreach(var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				fields.Add(new FieldEntry{ field = field, name = field.Name, key = new DicKey(field.Name), optional = new OptionalAttribute() });
		cls.fields = fields.ToArray();
		if(cls.superClass != null){
			cls.superClassKey = new DicKey(cls.superClass.fieldName);
			cls.subClass = (SubClassAttribute)Attribute.GetCustomAttribute(type, typeof(SubClassAttribute), false);
		}
		return cls;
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
