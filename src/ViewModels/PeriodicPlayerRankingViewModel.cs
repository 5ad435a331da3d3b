/*
 * Presents a periodic ranking response as gauges, reward lists, rating bars and icons for a result
 * screen. Nearly every property reads the stored response or the current session user on each
 * call, so the values follow those objects. The two transition commands set animationState, whose
 * setter marks the view model dirty, to move from idle to the individual result and then to rank
 * up. The constructor builds two lists of three random passports once, one crowd for each company.
 */
namespace President.ViewModels
{
	using President.Models;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using President.Models.Defs;
	using ResponseModel = President.Models.Apis.PeriodicPlayerRanking.ResponseModel;

	public class PeriodicPlayerRankingViewModel : ViewModel
	{
		readonly ResponseModel m_model;

		public enum AnimationState
		{
			IDLE = 0,
			INDIVIDUAL = 1,
			RANK_UP = 2,
		}

		public Command GoToIndividualResult;
		public Command GoToRankUp;
		public Command OnOk;

		int m_animationState;

		public int animationState { 
			get{ return m_animationState; }
			private set{
				m_animationState = value;
				SetDirty ();
			}
		
		}

		List<PassportModel> m_billMobs;
		List<PassportModel> m_zachMobs;

		/// <summary>
		/// Compares rating definitions, not points: 1 when the after rating's upPoint is higher,
		/// else 2 when its downPoint is lower, else 0. For example, a before upPoint of 100 and an
		/// after upPoint of 200 gives 1.
		/// </summary>
		public int promotionState {
			get {
				var before = m_model.individualResult.beforeRate.def;
				var after = m_model.individualResult.afterRate.def;

				if(before.upPoint < after.upPoint)
				{
					return 1;
				}
				else if(before.downPoint > after.downPoint)
				{
					return 2;
				}

				return 0;
			}
		}

		public float gaugeMin{
			get { return 0.0f; }
		}

		public float gaugeMax{
			get { return 1.0f; }
		}

		/// <summary>
		/// Share of the combined DP, so zachGauge and billGauge add up to 1; with 300 and 100 they
		/// are 0.75 and 0.25. When both are zero, the float division gives NaN.
		/// </summary>
		public float zachGauge {
			get {
				var total = (m_model.zachCompanyDp + m_model.billCompanyDp);
				return (float)m_model.zachCompanyDp / (float)total;
			}
		
		}

		public float billGauge {
			get {
				var total = (m_model.zachCompanyDp + m_model.billCompanyDp);
				return (float)m_model.billCompanyDp / (float)total;
			}

		}

		public long zachDp {
			get{ return m_model.zachCompanyDp; }
		}

		public long billDp {
			get{ return m_model.billCompanyDp; }
		}

		public bool isZachWin{
			get{ return m_model.zachCompanyDp > m_model.billCompanyDp; }
		}

		/// <summary>
		/// Builds a fresh reward view model per reward on each enumeration and keeps only the first
		/// six; companyRewards does the same.
		/// </summary>
		public IEnumerable<BattleRewardViewModel> individualRewards{
			get{
				return m_model.individualResult.individualRewards.Select(r => new BattleRewardViewModel(r, Session.current.user)).Take(6);
			}
		}

		public IEnumerable<BattleRewardViewModel> companyRewards{
			get{
				return m_model.individualResult.companyRewards.Select(r => new BattleRewardViewModel(r, Session.current.user)).Take(6);
			}
		}


		/// <summary>
		/// Checks individual rewards only, so company rewards alone leave this false.
		/// </summary>
		public bool hasAnyReward{
			get{ return m_model.individualResult.individualRewards.Any(); }
		}

		public SpriteRepresentation myCompanyLogo{
			get{ return SpriteRepresentation.Common (Session.current.user.company.logoIcon); }
		}

		public SpriteRepresentation beforeRateIcon
		{
			get{ return m_model.individualResult.beforeRate.GetIcon (); }
		}

		public SpriteRepresentation afterRateIcon
		{
			get{ return m_model.individualResult.afterRate.GetIcon (); }
		}

		public string userName{
			get { return Session.current.user.name; }
		}

		public PassportModel currentUser
		{
			get { return Session.current.user.passport; }
		}

		public int userDp{
			get{ return m_model.individualResult.dp; }
		}

		public string userRank
		{
			get{ return m_model.individualResult.leagueRanking + LanguageHelper.GetNumberSuffix(m_model.individualResult.leagueRanking);}
		}

		public string leagueTotalRank
		{
			get{ return m_model.individualResult.leagueRankingTotal.ToString ();}
		}

		public float beforeFromPoint
		{
			get{ return m_model.individualResult.beforeRate.point; }
		}

		/// <summary>
		/// End of the first bar's fill. On promotion the after point is capped at the old rating's
		/// top, where afterFromPoint takes over; otherwise it is floored at downPoint. For example,
		/// a top of 100 and an after point of 130 give 100.
		/// </summary>
		public float beforeToPoint
		{
			get{
				if (isPromotion) {
					return Mathf.Min (m_model.individualResult.afterRate.point, beforePointMax);
				} else {
					return Mathf.Max (m_model.individualResult.afterRate.point, downPoint);
				}
			}
		}

		public float beforePointMax
		{
			get{ return m_model.individualResult.beforeRate.def.upPoint; }
		}

		/// <summary>
		/// Remaining distance to the old rating's top, clamped at zero; the other Remain properties
		/// work the same way.
		/// </summary>
		public float beforeFromRemain
		{
			get{ return Mathf.Max(m_model.individualResult.beforeRate.def.upPoint - beforeFromPoint, 0.0f); }
		}

		public float beforeToRemain
		{
			get{ return Mathf.Max(m_model.individualResult.beforeRate.def.upPoint - beforeToPoint, 0.0f); }
		}

		public float afterFromPoint
		{
			get{ return m_model.individualResult.beforeRate.def.upPoint; }
		}

		public float afterToPoint
		{
			get{ return m_model.individualResult.afterRate.point; }
		}

		public float afterPointMax
		{
			get{ return m_model.individualResult.afterRate.def.upPoint; }
		}

		public float afterFromRemain
		{
			get{ return Mathf.Max(m_model.individualResult.afterRate.def.upPoint - afterFromPoint, 0.0f); }
		}

		public float afterToRemain
		{
			get{ return Mathf.Max(m_model.individualResult.afterRate.def.upPoint - afterToPoint, 0.0f); }
		}

		public string beforeRatingName {
			get { return (string)m_model.individualResult.beforeRate.def.name; }
		}

		public string afterRatingName {
			get { return (string)m_model.individualResult.afterRate.def.name; }
		}

		/// <summary>
		/// Compares raw points, so it can disagree with promotionState, which compares the two
		/// definitions' thresholds.
		/// </summary>
		public bool isPromotion
		{
			get { return m_model.individualResult.beforeRate.point < m_model.individualResult.afterRate.point; }
		}

		/// <summary>
		/// Reads the definition whose id is one below the current rating; for rating id 5 this is
		/// definition 4's downPoint. If SafeGet yields null, the result is 0.
		/// </summary>
		public int downPoint
		{
			get
			{
				var next = Def<RatingDef>.SafeGet(m_model.individualResult.beforeRate.def.id - 1);
				return next == null ? 0: next.downPoint;
			}
		}

		public List<PassportModel> billMobs
		{
			get
			{
				return m_billMobs;
			}
		}

		public List<PassportModel> zachMobs
		{
			get
			{
				return m_zachMobs;
			}
		}

		public PeriodicPlayerRankingViewModel(ResponseModel model)
		{
			m_model = model;

			GoToIndividualResult += () =>
			{
				animationState = (int)AnimationState.INDIVIDUAL;
			};

			GoToRankUp += () =>
			{
				animationState = (int)AnimationState.RANK_UP;
			};

			// ToList runs the lazy generator once, so each crowd keeps the same three passports
			// for this view model's lifetime instead of rerolling on every read.
			m_billMobs = CreateDummyMobs(3).ToList();
			m_zachMobs = CreateDummyMobs(3).ToList();
		}

		/// <summary>
		/// Each step picks a random passport id from the constants list, looks up its definition
		/// and picks random skin and cloth colour indices from it.
		/// </summary>
		IEnumerable<PassportModel> CreateDummyMobs(int count)
		{
			for(var i=0; i < count; i++)
			{
				var id = UnityUtils.Choose (ConstantsDef.Instance.passportIdsInWeeklyResult);
				var def = Def<VisitorPassportDef>.Get (id);
				var skin = UnityUtils.Choose (Enumerable.Range (0, def.skinColors.Count - 1));
				var cloth = UnityUtils.Choose (Enumerable.Range (0, def.clothColors.Count - 1));
				var model = new PassportModel (id, cloth, skin);
				yield return model;
			}
		}

	}
}
