namespace President.Binders {
	using System.Collections.Generic;
	using UnityEngine;
	using President.TalkChara;

	/// <summary>
	/// Shows, under its object, the talking character named at its path (the one already there if
	/// none is named), and has it speak lines.
	/// </summary>
	public class CharacterBinder : Binder
	{
		[SerializeField]
		private string m_targetPath;

		private Character m_character;
		private string m_name;

		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}

		protected override void AwakeImpl()
		{
			m_character = GetComponentInChildren<Character>();
		}

		public override void Refresh()
		{
			var name = GetValue<string>(m_targetPath);
			if (string.IsNullOrEmpty(name) || name == m_name) return;

			m_name = name;
			if (m_character != null)
			{
				Destroy(m_character.gameObject);
			}

			m_character = Character.Load(name);
			if (m_character != null)
			{
				m_character.transform.parent = transform;
				m_character.transform.localPosition = Vector3.zero;
				m_character.transform.localRotation = Quaternion.identity;
				m_character.transform.localScale = Vector3.one;
				m_character.gameObject.layer = gameObject.layer;
			}
		}

		/// <summary>
		/// Plays the voice of the line (and the speaking motion).
		/// </summary>
		public void Say(string key)
		{
			if (m_character != null)
			{
				m_character.PlayVoice(key);
			}
		}
	}
}
