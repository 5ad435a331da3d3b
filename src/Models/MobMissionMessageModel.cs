/*
 * Presents a mission as a mob message by overriding every base getter. The id is fixed at 0 and
 * the type is MISSION. Conditions and rewards are fresh empty lists, so IsValid always returns
 * true for this model. The text and sound come from the mission definition, so m_mission must be
 * set before message or soundName is read.
 */
namespace President.Models {
	using UnityEngine;
	using System.Collections.Generic;
	using System.Text;
	using Message;
	using President.Models;
	using President.Models.Defs;

	/// <summary>
	/// ミッション用のMobメッセージ
	/// </summary>
	public class MobMissionMessageModel : MobMessageModel {
		/// <summary>
		/// ミッションモデル
		/// </summary>
		[SerializableField("mission")]
		MissionModel m_mission;
		/// <summary>
		/// ミッションモデル
		/// </summary>
		public MissionModel mission {
			get {
				return m_mission;
			}
			set {
				m_mission = value;
			}
		}

		/// <summary>
		/// Id
		/// </summary>
		public override int id {
			get {
				return 0;
			}
		}

		/// <summary>
		/// タイプ
		/// </summary>
		public override FeelingType type {
			get {
				return FeelingType.MISSION;
			}
		}

		/// <summary>
		/// メッセージ
		/// </summary>
		public override string message {
			get {
				string message = string.Empty;
				// A mission ready to finish shows its completion comment. If that comment is null
				// or empty, the common thank-you string is used instead.
				if (m_mission.isReadyForFinish) {
					message = m_mission.def.completeMobComment;
					if (string.IsNullOrEmpty(message)) {
						message = GameString.GetString(Common_msg.THANK_YOU);
					}
				}
				else {
					message = m_mission.def.mobComment;
				}
				return message;
			}
		}

		/// <summary>
		/// 発生条件
		/// </summary>
		public override List<TargetUserCondtion> conditions {
			get {
				return new List<TargetUserCondtion>();
			}
		}

		/// <summary>
		/// 報酬
		/// </summary>
		public override List<Reward> rewards {
			get {
				return new List<Reward>();
			}
		}

		/// <summary>
		/// サウンド名
		/// </summary>
		public override string soundName {
			get {
				// Once the mission has started, the completion sound is chosen.
				return m_mission.started ?  mission.def.completeSoundName : mission.def.soundName;
			}
		}
	}
}
