/*
 * Read-only debug user record whose id, comment and folder are filled by serialization under the
 * keys "id", "comment" and "folder"; id is read back as an int.
 */
using UnityEngine;

namespace President.Models {
	[System.Serializable]
	public class DebugUserDataModel {

		[SerializableFieldAttribute("id")]
		protected XorInt m_id;

		[SerializableFieldAttribute("comment")]
		protected string m_comment;

		[SerializableFieldAttribute("folder")]
		protected string m_folder;

		public DebugUserDataModel()
		{

		}

		public int id {get{return m_id;}}
		public string comment{get{return m_comment;}}
		public string folder{get{return m_folder;}}
	}
}
