/*
 * Gives every model a hash identity assigned at construction, a version counter that callers step
 * up and back, and a locker exposed both as a public field and through ILockable.
 */
using UnityEngine;
using President;

public interface IHashSettable
{
	void SetHash(string hash);
}

namespace President.Models
{
	public class ModelBase : ILockable, IHasHash, IHasVersion, IHashSettable
	{
		public ModelBase() 
		{
			((IHashSettable)this).SetHash(GenerateHash());
		}

		/// <summary>
		/// A null or empty hash is replaced with a generated one.
		/// </summary>
		public ModelBase(string hash)
		{
			((IHashSettable)this).SetHash(!string.IsNullOrEmpty(hash) ? hash : GenerateHash());
		}

		protected static Logger logger = new Logger("model");

		[SerializableField("hash")]
		[Optional]
		protected string m_hash;
		[Optional]
		[SerializableField("version", "version")]
		protected XorInt m_version;

		public Locker locker = new Locker();
		Locker ILockable.locker
		{
			get
			{
				return locker;
			}
		}

		void IHashSettable.SetHash(string hash)
		{
			m_hash = hash;
		}

		public string hash
		{
			get
			{
				return m_hash;
			}
		}

		public int version
		{
			get
			{
				return (int)m_version;
			}
		}

		/// <summary>
		/// RestoreVersion undoes one UpdateVersion. For example, version 3 becomes 4 here and
		/// returns to 3 after RestoreVersion.
		/// </summary>
		public void UpdateVersion()
		{
			m_version = (XorInt)((int)m_version + 1);
		}

		public void RestoreVersion()
		{
			m_version = (XorInt)((int)m_version - 1);
		}

		public static string GenerateHash()
		{
			return HashGenerator.defaultGenerator.Generate();
		}

		public override string ToString()
		{
			// Produces the runtime type name and the hash joined by '#'.
			return string.Format("{0}#{1}", GetType(), m_hash);
		}
	}
}
