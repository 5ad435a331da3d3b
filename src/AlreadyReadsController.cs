/*
 * Keeps a set of (class name, id) pairs marking what has already been read. The set is loaded from
 * PlayerPrefs as JSON when the singleton initializes and is written back on application pause or
 * quit. Add and Contains build a throwaway Entry and rely on EntryComparer, so pairs match by
 * value and duplicates collapse.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using President;
using President.Models;
using President.Models.Defs;
using PlayerPrefs = President.PlayerPrefs;

public class AlreadyReadsController : Singleton<AlreadyReadsController> {

	[Serializable]
	public class Entry {
		public string key;
		public int value;
	}

	/// <summary>
	/// Equality and hash use both fields, so separate Entry objects holding the same pair are
	/// treated as one set member.
	/// </summary>
	private class EntryComparer : IEqualityComparer<Entry> {
		
		public bool Equals(Entry a, Entry b) {
			return a.key.Equals(b.key) && a.value.Equals(b.value);
		}
		
		public int GetHashCode(Entry a) {
			return a.key.GetHashCode() + a.value.GetHashCode();
		}
	}

	public static readonly string ALREADY_READS_KEY = "ALREADY_READS_KEY";

	private HashSet<Entry> collection = new HashSet<Entry>(new EntryComparer());
	
	protected override void Initialize()
	{
		Debug.LogWarning(PlayerPrefs.GetString(ALREADY_READS_KEY, "[]"), null);
		var model = Serializer.jsonSerializer.Deserialize<EntryListModel>(PlayerPrefs.GetString(ALREADY_READS_KEY, "{}"), (SerializationContext)null);

		// A saved value with no entries list leaves the set empty.
		if (model.entries == null) {
			return;
		}
		
		foreach (Entry e in model.entries) {
			collection.Add(e);
		}
		
	}

	public void Add(string className, int id)
	{
		collection.Add(new Entry() { key = className, value = id});
	}
	
	public bool Contains(string className, int id)
	{
		return collection.Contains(new Entry() { key = className, value = id});
	}

	public struct EntryListModel {
		public List<Entry> entries;
	}
	
	/// <summary>
	/// Additions live only in memory until this runs; it snapshots the set as a list and flushes
	/// PlayerPrefs at once.
	/// </summary>
	private void Save()
	{
		var list = collection.ToList();
		
		var json = Serializer.jsonSerializer.Serialize(new EntryListModel() { entries = list }, null);

		Debug.Log (json);
		
		PlayerPrefs.SetString(ALREADY_READS_KEY, json);
		PlayerPrefs.Save();
	}
	
	private void OnApplicationPause(bool pause)
	{
		Save();
	}
	
	private void OnApplicationQuit()
	{
		Save();
	}
	
}
