/*
 * Backs a detail window for one picture book item whose model is supplied later through SetModel,
 * which marks the view model dirty. Every property reads that model on each call, so none can be
 * read before SetModel. It turns the model's amount and its received and released reward counts
 * into progress text, next-goal flags and medal flags. It also passes through text, icons and 3D
 * model settings.
 */
namespace President.ViewModels
{
	using UnityEngine;
	using President.Models;
	using President.Models.Defs;
	using President.Views;

	public class PictureBookItemWindowViewModel : BasicViewModel
	{
		PictureBookItemModel m_model;

		public event CommandWithArg OnAccept;
		public event CommandWithArg OnModelTapped;

		public PictureBookItemWindowViewModel()
		{}

		public void SetModel(PictureBookItemModel model)
		{
			m_model = model;

			SetDirty ();
		}

		public SpriteRepresentation icon {
			get { return SpriteRepresentation.Item (m_model.imageName); }
		}

		public SpriteRepresentation background {
			get { return SpriteRepresentation.Common (m_model.backgroundName); }
		}

		public int id {
			get { return m_model.id; }
		}

		public int number {
			get{ return m_model.number; }
		}

		public string name {
			get{ return m_model.name; }
		}

		public string description {
			get{ return m_model.description; }
		}

		public string extraNote{
			get{ return m_model.extraNote;}
		}

		public string bronzeGoalDescription {
			get{ return m_model.bronzeGoalText; }
		}

		public string silverGoalDescription {
			get{ return m_model.silverGoalText; }
		}

		public string goldGoalDescription {
			get{ return m_model.goldGoalText; }
		}

		public int amount {
			get{ return m_model.amount; }
		}

		public int nextGoalValue {
			get{ return m_model.nextGoalValue; }
		}

		public Reward nextReward {
			get{ return m_model.nextReward; }
		}

		public SpriteRepresentation nextRewardIcon {
			get{ return m_model.nextReward.GetIcon (); }
		}

		public int nextRewardValue {
			get{ return m_model.nextRewardValue; }
		}

		/// <summary>
		/// Amount over the next goal; for example, 7 and 10 give "7/10".
		/// </summary>
		public string rewardProgress {
			get{ return string.Format ("{0}/{1}", m_model.amount, m_model.nextGoalValue); }
		}

		public int rewardCount {
			get{ return m_model.releasedRewardCount; }
		}

		public bool hasUnopenedReward {
			get{ return m_model.hasUnopenedReward; }
		}

		/// <summary>
		/// While an unopened reward exists, both this and isChallengeCleared are false. Otherwise
		/// three received rewards is the split: 2 received gives a next goal, and 3 gives cleared.
		/// </summary>
		public bool hasNextGoal {
			get {
				return (!hasUnopenedReward && m_model.receivedRewardCount < 3);
			}
		}

		public bool isChallengeCleared {
			get {
				return (!hasUnopenedReward && m_model.receivedRewardCount >= 3);
			}
		}

		public bool hasBronzeMedal {
			get { return m_model.releasedRewardCount >= 1; }
		}

		public bool hasSilverMedal {
			get { return m_model.releasedRewardCount >= 2; }
		}

		public bool hasGoldMedal {
			get { return m_model.releasedRewardCount >= 3; }
		}

		/// <summary>
		/// Exactly one of the three isNext flags is true for received counts 0 to 2, and none is
		/// true from 3 up.
		/// </summary>
		public bool isNextBronze {
			get {
				return m_model.receivedRewardCount == 0;
			}
		}

		public bool isNextSilver {
			get {
				return m_model.receivedRewardCount == 1;
			}
		}

		public bool isNextGold {
			get {
				return m_model.receivedRewardCount == 2;
			}
		}

		/// <summary>
		/// Unlike the list cell's isNew, a released reward with no amount does not count here.
		/// </summary>
		public bool isNew {
			get {
				return m_model.amount > 0 && m_model.receivedRewardCount == 0;
			}
		}

		public PictureBookItemModel item {
			get{ return m_model; }
		}

		public string character {
			get { return m_model.modelName; }
		}


		public string animation {
			get { return "idle"; }
		}

		public Vector3 scale
		{
			get{ return new Vector3(m_model.modelScale, m_model.modelScale, m_model.modelScale);}
		}

		/// <summary>
		/// The offsets are used as given; the list cell negates X.
		/// </summary>
		public Vector3 position
		{
			get{ return new Vector3(m_model.modelOffsetX, m_model.modelOffsetY, 0); }
		}

		public MobDef mobDef {
			get {
				return m_model.mobDef;
			}
		}

		public bool hasMob
		{
			get{
				return m_model.mobDef != null;
			}
		}
	}
}
