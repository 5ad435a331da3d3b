using System;
using UnityEngine;
using President.Grid;

namespace President.Models
{
	/// <summary>
	/// How the coins of a staff skill fly out of one building (the staff def's setting), and, when
	/// built with a gauge, the gauge that fills at the building while its coins are collected.
	/// </summary>
	public class StaffEffectCollectCoin
	{
		[Optional, SerializableField("useSkillEffect", "コインのエフェクトファイル名")]
		public string useSkillEffect;
		[Optional, SerializableField("appearTime", "次のコインを出すまでの秒数")]
		public float appearTime;
		[Optional, SerializableField("duration", "演出の秒数")]
		public float duration;
		[Optional, SerializableField("animationName")]
		public string animationName;
		[Optional, SerializableField("scale")]
		public float scale = 1f;
		[Optional, SerializableField("outValue", "一枚のコインが運ぶ収入の倍率")]
		public float outValue = 1f;
		[Optional, SerializableField("movePattern")]
		public int movePattern;
		[Optional, SerializableField("tweenPow")]
		public float tweenPow = 1f;
		[Optional, SerializableField("speed")]
		public float speed;
		[Optional, SerializableField("gravityCoefficient")]
		public float gravityCoefficient;

		GameObject m_gauge;
		Building m_building;
		Vector3 m_offset;
		float m_count;
		int m_collected;
		bool m_finished;

		/// <summary>
		/// Raised once, when the building has given all its coins.
		/// </summary>
		public Action OnFinish;

		public StaffEffectCollectCoin()
		{
		}

		/// <summary>
		/// A gauge at the building that fills over count collections; offset points from the
		/// building to where the coins go.
		/// </summary>
		public StaffEffectCollectCoin(GameObject gauge, Building building, Vector3 offset, float count)
		{
			m_gauge = gauge;
			m_building = building;
			m_offset = offset;
			m_count = Mathf.Max(1f, count);
			m_gauge.transform.position = building.Center;
			m_gauge.transform.localScale = new Vector3(0f, 1f, 1f);
		}

		/// <summary>
		/// A copy of the setting, without the gauge.
		/// </summary>
		public StaffEffectCollectCoin CopyForSerialization()
		{
			var copy = (StaffEffectCollectCoin)MemberwiseClone();
			copy.m_gauge = null;
			copy.m_building = null;
			copy.OnFinish = null;
			return copy;
		}

		/// <summary>
		/// Full: the building takes no more collections.
		/// </summary>
		public bool IsLock()
		{
			return m_finished;
		}

		/// <summary>
		/// One coin goes from the building; the effects that give no coin (notEffectCount of
		/// them) leave their share of the gauge to the coins.
		/// </summary>
		public void Collect(int notEffectCount)
		{
			if (m_finished || m_gauge == null) return;

			m_collected++;
			var needed = Mathf.Max(1f, m_count - Mathf.Max(0, notEffectCount));
			var rate = Mathf.Clamp01(m_collected / needed);
			m_gauge.transform.localScale = new Vector3(rate, 1f, 1f);
			iTween.PunchScale(m_gauge, new Vector3(0.2f, 0.2f, 0f), 0.3f);

			if (rate >= 1f) {
				m_finished = true;
				m_gauge.transform.position = m_building.Center + m_offset;
				if (OnFinish != null) OnFinish();
			}
		}

		/// <summary>
		/// The whole skill is over: the gauge goes.
		/// </summary>
		public void OnEffectFinish()
		{
			m_finished = true;
			if (m_gauge != null) {
				UnityEngine.Object.Destroy(m_gauge);
				m_gauge = null;
			}
		}
	}
}
