/*
 * Read-only view over a parsed value tree: it checks the type of the current node, reads it as a
 * typed value and steps into its children.
 */
using UnityEngine;

namespace President {
public interface IDeserializationRoot {
    bool isNull { get; }
    bool isString { get; }
    bool isNumber { get; }
    bool isList { get; }
    bool isDictionary { get; }
    int listCount { get; }
    int dictionaryCount { get; }
    string stringValue { get; }
    object rawValue { get; }
    int intValue { get; }
    long longValue { get; }
    float floatValue { get; }
    double doubleValue { get; }
    bool boolValue { get; }
    /// <summary>
    /// Push enters a child by dictionary key or by list index. Pop takes no argument, so it leaves
    /// whichever child the latest Push entered.
    /// </summary>
    IDeserializationRoot Push(DicKey key);
    IDeserializationRoot Push(int key);
    void Pop();
    bool TryPush(DicKey key);
    bool ContainsKey(DicKey key);
    void EachDic(System.Action<string> callback);
    void EachList(System.Action callback);
    }
}
