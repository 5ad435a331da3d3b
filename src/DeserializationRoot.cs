using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace President{
/// <summary>
/// A cursor over a plain tree as the msgpack and JSON decoders give it: dictionaries (any
/// IDictionary with string keys), lists (any IList), strings, numbers of any CLR numeric type,
/// bools and null. Push enters a child, Pop goes back to its parent.
/// </summary>
public class DeserializationRoot : IDeserializationRoot{
	// The nodes from the root down to the current one, which is the last.
	readonly List<object> m_nodes = new List<object>();

	public DeserializationRoot(object tree){
		m_nodes.Add(tree);
	}

	object current { get { return m_nodes[m_nodes.Count - 1]; } }

	public bool isNull { get { return current == null; } }
	public bool isString { get { return current is string; } }
	public bool isList { get { return current is IList; } }
	public bool isDictionary { get { return current is IDictionary; } }

	public bool isNumber{
		get{
			var code = Convert.GetTypeCode(current);
			return code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}
	}

	public int listCount { get { return List().Count; } }
	public int dictionaryCount { get { return Dictionary().Count; } }
	public object rawValue { get { return current; } }

	// Scalars convert to what is asked (a number from a numeric string, a string from a number);
	// null gives 0, false or null.
	public string stringValue { get { return current == null || current is string ? (string)current : Scalar("a string").ToString(CultureInfo.InvariantCulture); } }
	public int intValue { get { return Scalar("an int").ToInt32(CultureInfo.InvariantCulture); } }
	public long longValue { get { return Scalar("a long").ToInt64(CultureInfo.InvariantCulture); } }
	public float floatValue { get { return Scalar("a float").ToSingle(CultureInfo.InvariantCulture); } }
	public double doubleValue { get { return Scalar("a double").ToDouble(CultureInfo.InvariantCulture); } }
	public bool boolValue { get { return Scalar("a bool").ToBoolean(CultureInfo.InvariantCulture); } }

	public IDeserializationRoot Push(DicKey key){
		var dic = Dictionary();
		if(!dic.Contains(key.key))
			throw new SerializationException(string.Format("no key '{0}' in the dictionary", key.key));
		m_nodes.Add(dic[key.key]);
		return this;
	}

	public IDeserializationRoot Push(int key){
		m_nodes.Add(List()[key]);
		return this;
	}

	public void Pop(){
		if(m_nodes.Count == 1)
			throw new InvalidOperationException("Pop at the root of the tree");
		m_nodes.RemoveAt(m_nodes.Count - 1);
	}

	public bool TryPush(DicKey key){
		if(!ContainsKey(key))
			return false;
		m_nodes.Add(((IDictionary)current)[key.key]);
		return true;
	}

	public bool ContainsKey(DicKey key){
		var dic = current as IDictionary;
		return dic != null && dic.Contains(key.key);
	}

	// Calls back once for each entry with its value as the current node.
	public void EachDic(Action<string> callback){
		foreach(DictionaryEntry entry in Dictionary()){
			m_nodes.Add(entry.Value);
			callback(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
			m_nodes.RemoveAt(m_nodes.Count - 1);
		}
	}

	// Calls back once for each item, as the current node.
	public void EachList(Action callback){
		var list = List();
		for(int i = 0; i < list.Count; i++){
			m_nodes.Add(list[i]);
			callback();
			m_nodes.RemoveAt(m_nodes.Count - 1);
		}
	}

	IList List(){
		var list = current as IList;
		if(list == null)
			throw Mismatch("a list");
		return list;
	}

	IDictionary Dictionary(){
		var dic = current as IDictionary;
		if(dic == null)
			throw Mismatch("a dictionary");
		return dic;
	}

	IConvertible Scalar(string expected){
		if(current == null)
			return 0;
		var value = current as IConvertible;
		if(value == null)
			throw Mismatch(expected);
		return value;
	}

	Exception Mismatch(string expected){
		return new SerializationException(string.Format("expected {0} but found {1}", expected, current == null ? "null" : current.GetType().Name));
	}
}
}
