/*
 * Runs the end-of-match result screen for a team multiplayer battle as a chain of coroutines and
 * iTween animations. Awake puts every section in its starting state, either offscreen at local x
 * 2000 or at zero scale. SetModels stores the finish model, lays out the reward slots and prepares
 * the rating panel. AppearResult and AppearReward read that stored model, so SetModels must run
 * before them. The public Appear* methods and RemoveRewardAndAppearRate slide sections in and out,
 * count up each team's category scores and announce a win, loss or draw. Update reapplies the
 * chosen animator states to the player and team models every frame.
 */
namespace President
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using System.Text;
	using President.Models;
	using President.Models.Apis;
	using President.Models.Apis.MultiPlay;
	
	public class PanelResultTeamMulti : Panel
	{
		/// <summary>
		/// Set only by SetModels and dereferenced by AppearResult and AppearReward, so those
		/// coroutines throw if SetModels has not been called.
		/// </summary>
		private FinishTeamMultiModel m_finishModel;
		
		[SerializeField]
		private GameObject m_window = null;
		
		public GameObject window	{ 
			get {
				return m_window;
			}
		}
		
		[SerializeField]
		private GameObject m_centerBG = null;
		[SerializeField]
		private GameObject m_resultRoot = null;
		[SerializeField]
		private GameObject m_personalResultRoot = null;
		[SerializeField]
		private GameObject m_playerModel = null;

		[SerializeField]
		private GameObject m_rewardRoot = null;
		[SerializeField]
		public PvPReward[] pvpRewards = new PvPReward[5];
		
		/// <summary>
		/// Entries 0 to 2 are progress-bar rows for population, coin and area, entry 3 is the flag
		/// row and entry 4 the buyout row. Awake and AppearResult rely on at least five entries in
		/// this order; the right-side array mirrors it.
		/// </summary>
		[SerializeField]
		private GameObject[] m_teamLScore = null;
		[SerializeField]
		private GameObject[] m_teamRScore = null;
		/// <summary>
		/// One floating text per side, reused for every category row; ShowAddingPoint moves it to
		/// the current row each time.
		/// </summary>
		[SerializeField]
		private tk2dTextMesh m_leftAddPointEffect = null;
		[SerializeField]
		private tk2dTextMesh m_rightAddPointEffect = null;
		[SerializeField]
		private GameObject m_teamLTotalScoreText = null;
		[SerializeField]
		private GameObject m_teamRTotalScoreText = null;
		private int m_teamLTotalPoint = 0;
		private int m_teamRTotalPoint = 0;
		[SerializeField]
		private GameObject m_winLoseText = null;
		[SerializeField]
		private GameObject m_drawIcon = null;
		
		/// <summary>
		/// Stored by RemoveRewardAndAppearRate and passed to the rating panel only after that panel
		/// finishes sliding in.
		/// </summary>
		private System.Action prizeCallback = null;
		
		/// <summary>
		/// Dropped into view by AppearModels and moved down out of view by AppearReward; Update
		/// animates it every frame.
		/// </summary>
		public GameObject m_myTeam = null;
		
		/// <summary>
		/// Animator state names that Update applies each frame. Both start at idle; AppearReward
		/// changes the player's and AppearResult changes the team's.
		/// </summary>
		private string m_playerAnim = "idle";
		private string m_myTeamAnim = "idle";
		
		[SerializeField]
		private GameObject titleLogo = null;
		/// <summary>
		/// Captured in Awake before the logo is raised 130 units; AppearTitle keeps its x and z
		/// when snapping the logo down to y 0.
		/// </summary>
		private Vector3 titleBasePos = Vector3.zero;
		[SerializeField]
		private GameObject[] m_personalResults = null;
		[SerializeField]
		private GameObject m_personalTotalResult = null;
		
		/// <summary>
		/// Bounce state for AppearTitle; it is never reset, so a second run returns at once after
		/// three bounces have been counted.
		/// </summary>
		private float titleVelocityY = 0f;
		private int titleBoundCount = 0;
		public float visitorModelScale = 2.0f;
		
		[SerializeField]
		private GameObject halo = null;
		[SerializeField]
		private tk2dSprite gettingSprite = null;
		
		[SerializeField]
		private PvPResultRatingInfo m_rateRoot = null;
		[SerializeField]
		private GameObject confetti = null;
		
		[SerializeField]
		private GameObject m_buttonOk = null;
		[SerializeField]
		private GameObject m_buttonInfo = null;
		
		/// <summary>
		/// Resets every animated element to its start pose: pop-in elements at zero scale, the
		/// center background at zero height, and the title doubled in size and 130 units above its
		/// base. The result and personal roots take their y and z from m_rewardRoot's position.
		/// </summary>
		void Awake()
		{
			this.halo.transform.localScale = Vector3.zero;
			this.m_winLoseText.transform.localScale = Vector3.zero;
			this.m_drawIcon.transform.localScale = Vector3.zero;
			this.m_resultRoot.transform.localPosition = new Vector3(2000, this.m_rewardRoot.transform.localPosition.y, this.m_rewardRoot.transform.localPosition.z);
			this.m_personalResultRoot.transform.localPosition = new Vector3(2000, this.m_rewardRoot.transform.localPosition.y, this.m_rewardRoot.transform.localPosition.z);
			this.m_rewardRoot.transform.localPosition = new Vector3(2000, this.m_rewardRoot.transform.localPosition.y, this.m_rewardRoot.transform.localPosition.z);
			this.m_rateRoot.transform.localPosition = new Vector3(2000, this.m_rateRoot.transform.localPosition.y, this.m_rateRoot.transform.localPosition.z);
			this.titleLogo.transform.localScale = Vector3.one * 2f;
			this.m_centerBG.transform.localScale = new Vector3(1, 0f, 1);
			this.titleBasePos = this.titleLogo.transform.localPosition;
			this.titleLogo.transform.localPosition = this.titleLogo.transform.localPosition + Vector3.up * 130f;
			this.m_buttonOk.transform.localScale = Vector3.zero;
			this.m_buttonInfo.transform.localScale = Vector3.zero;
			// Rows 0 to 2 carry a ProgressBar and a tk2dTextMesh; the bars are redrawn and the
			// labels cleared before any counting starts.
			for (int index = 0; index < 3; index++) {
				this.m_teamLScore[index].GetComponentInChildren<ProgressBar>().UpdateProgress();
				this.m_teamRScore[index].GetComponentInChildren<ProgressBar>().UpdateProgress();
				this.m_teamLScore[index].GetComponentInChildren<tk2dTextMesh>().SetText(string.Empty);
				this.m_teamRScore[index].GetComponentInChildren<tk2dTextMesh>().SetText(string.Empty);
			}
			// The flag and buyout rows use Unity's TextMesh instead of tk2d.
			for (int index = 3; index < 5; index++) {
				this.m_teamLScore[index].GetComponentInChildren<TextMesh>().SetText(string.Empty);
				this.m_teamRScore[index].GetComponentInChildren<TextMesh>().SetText(string.Empty);
			}
			foreach (var personalResult in this.m_personalResults) {
				personalResult.transform.localScale = Vector3.zero;
			}
			this.m_personalTotalResult.transform.localScale = Vector3.zero;
			// The particle burst on the total stays off until AppearReward enables it.
			this.m_personalTotalResult.GetComponentInChildren<ParticleRenderer>().enabled = false;
			
			// The buyout rows start flattened in y; UpdateBuyupPoint scales them back to full
			// size.
			this.m_teamLScore[4].transform.localScale = new Vector3(1, 0f, 1);
			this.m_teamRScore[4].transform.localScale = new Vector3(1, 0f, 1);
			
			this.m_teamLTotalScoreText.GetComponent<tk2dTextMesh>().SetText(string.Empty);
			this.m_teamRTotalScoreText.GetComponent<tk2dTextMesh>().SetText(string.Empty);
		}
		
		/// <summary>
		/// The loop leaves i equal to the number of rewards. That count decides which slots are
		/// hidden and which hand-tuned horizontal layout is used.
		/// </summary>
		public void SetModels(FinishTeamMultiModel finishModel)
		{
			this.m_finishModel = finishModel;
			
			int i = 0;
			foreach (var e in finishModel.rewards) {
				pvpRewards[i].Setup(e, 0);
				i++;
			}
			for (int j = i; j < 5; j++) {
				pvpRewards[j].gameObject.SetActive(false);
			}
			
			// For example, two rewards put the slots at x -80 and 18 and the getting sprite at
			// 202. Zero rewards hide the sprite, and five keep the default positions.
			switch (i) {
			case 0:
				gettingSprite.gameObject.SetActive(false);
				break;
			case 1:
				pvpRewards[0].transform.localPosition = new Vector3(0, pvpRewards[0].transform.localPosition.y, pvpRewards[0].transform.localPosition.z);
				gettingSprite.transform.localPosition = new Vector3(172, gettingSprite.transform.localPosition.y, gettingSprite.transform.localPosition.z);
				break;
			case 2:
				pvpRewards[0].transform.localPosition = new Vector3(-80, pvpRewards[0].transform.localPosition.y, pvpRewards[0].transform.localPosition.z);
				pvpRewards[1].transform.localPosition = new Vector3(18, pvpRewards[1].transform.localPosition.y, pvpRewards[1].transform.localPosition.z);
				gettingSprite.transform.localPosition = new Vector3(202, gettingSprite.transform.localPosition.y, gettingSprite.transform.localPosition.z);
				break;
			case 3:
				pvpRewards[0].transform.localPosition = new Vector3(-158, pvpRewards[0].transform.localPosition.y, pvpRewards[0].transform.localPosition.z);
				pvpRewards[1].transform.localPosition = new Vector3(-57, pvpRewards[1].transform.localPosition.y, pvpRewards[1].transform.localPosition.z);
				pvpRewards[2].transform.localPosition = new Vector3(44, pvpRewards[2].transform.localPosition.y, pvpRewards[2].transform.localPosition.z);
				gettingSprite.transform.localPosition = new Vector3(214, gettingSprite.transform.localPosition.y, gettingSprite.transform.localPosition.z);
				break;
			case 4:
				pvpRewards[0].transform.localPosition = new Vector3(-211, pvpRewards[0].transform.localPosition.y, pvpRewards[0].transform.localPosition.z);
				pvpRewards[1].transform.localPosition = new Vector3(-107, pvpRewards[1].transform.localPosition.y, pvpRewards[1].transform.localPosition.z);
				pvpRewards[2].transform.localPosition = new Vector3(-3, pvpRewards[2].transform.localPosition.y, pvpRewards[2].transform.localPosition.z);
				pvpRewards[3].transform.localPosition = new Vector3(100, pvpRewards[3].transform.localPosition.y, pvpRewards[3].transform.localPosition.z);
				gettingSprite.transform.localPosition = new Vector3(264, gettingSprite.transform.localPosition.y, gettingSprite.transform.localPosition.z);
				break;
			}

			// The rating panel is activated here but stays at x 2000 until
			// RemoveRewardAndAppearRate slides it in.
			this.m_rateRoot.gameObject.SetActive(true);
			this.m_rateRoot.Setup(finishModel.beforeRate, finishModel.afterRate);
		}
		
		/// <summary>
		/// Each frame the velocity changes by -80 per frame, not per second, and the position moves
		/// by velocity times deltaTime. When y drops below 0, the logo snaps to 0 and the velocity
		/// reverses at half its size, so a fall at -1200 rebounds at +600. After three bounces the
		/// logo rests at y 0.
		/// </summary>
		public IEnumerator	AppearTitle()
		{
			while (this.titleBoundCount < 3) {
				this.titleVelocityY += -80f;
				this.titleLogo.transform.localPosition += new Vector3(0, titleVelocityY, 0) * Time.deltaTime;
				if (this.titleLogo.transform.localPosition.y < 0) {
					this.titleLogo.transform.localPosition = new Vector3(titleBasePos.x, 0f, titleBasePos.z);
					this.titleBoundCount++;
					this.titleVelocityY *= -0.5f;
				}
				yield return new WaitForEndOfFrame();
			}
			this.titleLogo.transform.localPosition = new Vector3(titleBasePos.x, 0f, titleBasePos.z);
		}
		
		/// <summary>
		/// Plays confetti, shrinks the title from 2 to 1 while it moves to y 192, slides the result
		/// root in over 1 s and grows the center background to full height. After 0.5 s the team
		/// model drops into place, and the coroutine ends 1 s later.
		/// </summary>
		public IEnumerator	AppearModels()
		{
			this.confetti.SetActive(true);
			
			iTween.ScaleTo(this.titleLogo, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
			iTween.MoveTo(this.titleLogo, iTween.Hash("y", 192f, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));

			iTween.MoveTo(this.m_resultRoot, iTween.Hash("x", 0f, "islocal", true, "time", 1.0f, "easeType", iTween.EaseType.easeInQuad));
			iTween.ScaleTo(this.m_centerBG, iTween.Hash("y", 1f, "time", 1.0f, "easetype", iTween.EaseType.easeOutQuad));

			SoundManager.Instance.PlaySE("024_tap_item_get", -1f, 0f, false);

			yield return new WaitForSeconds(0.5f);
			
			// In a pseudo session the team model is not moved and its sound is skipped.
			if (!Session.current.isPseudo) {
				iTween.MoveTo(m_myTeam, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
				SoundManager.Instance.PlaySE("118_e_pvp_result_mob", -1f, 0f, false);
			}
			yield return new WaitForSeconds(1.0f);
		}
		
		/// <summary>
		/// A zero point hides the effect. Otherwise the text is placed at the row's world position,
		/// set to local z -10, and shows, for example, +3pt in green or -2pt in red; negative
		/// numbers already carry their minus sign. It then drifts up 25 units.
		/// </summary>
		private void	ShowAddingPoint(tk2dTextMesh text, Vector3 pos, int point)
		{
			if (point == 0) {
				text.gameObject.SetActive(false);
				return;
			}
			
			text.gameObject.SetActive(true);
			text.gameObject.transform.position = pos;
			text.gameObject.transform.SetLocalZ(-10f);
			text.SetText((point > 0 ? "+" : string.Empty) + point + "pt");
			text.color = point > 0 ? Color.green : Color.red;
			iTween.MoveAdd(text.gameObject, iTween.Hash("y", 25f, "islocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));

			SoundManager.Instance.PlaySE("122_pvp_result_bpoint", -1f, 0f, false);
		}
		
		private IEnumerator	UpdateProgress(GameObject progressL, int scoreL, int pointL, GameObject progressR, int scoreR, int pointR)
		{
			var barL = progressL.GetComponentInChildren<ProgressBar>();
			var barR = progressR.GetComponentInChildren<ProgressBar>();
			var textL = progressL.GetComponentInChildren<tk2dTextMesh>();
			var textR = progressR.GetComponentInChildren<tk2dTextMesh>();
			// Both bars share the sum of the two scores as their total, so each bar fills to its
			// side's share.
			barL.Total = barR.Total = scoreL + scoreR;

			const int NUM_DIVISIONS = 20;
			// Counts up over 21 frames using integer division. With scoreL 45, i 10 gives 450 / 20
			// = 22, and i 20 gives exactly 45.
			for (var i = 0; i <= NUM_DIVISIONS; i++)
			{
				var currentA = (scoreL * i) / NUM_DIVISIONS;
				var currentB = (scoreR * i) / NUM_DIVISIONS;
				barL.Current = currentA;
				barR.Current = currentB;
				barL.UpdateProgress ();
				barR.UpdateProgress ();
				// The #,0 format adds digit grouping for the current culture.
				textL.SetText(string.Format("{0:#,0}", currentA));
				textR.SetText(string.Format("{0:#,0}", currentB));

				SoundManager.Instance.PlaySE("160_e_team_point", -1f, 0f, false);

				yield return null;
			}

			this.ShowAddingPoint(m_leftAddPointEffect, textL.transform.position, pointL);
			this.ShowAddingPoint(m_rightAddPointEffect, textR.transform.position, pointR);
			
			yield return new WaitForSeconds(0.3f);
		}
		
		/// <summary>
		/// Uses the same 21-frame count as the bar rows but with a localized format. The tick sound
		/// plays only when a shown count changes: a score of 3 shows 0 for i 0 to 6 and 1 at i 7.
		/// </summary>
		private IEnumerator	UpdateFlagPoint(GameObject flagL, int scoreL, int pointL, GameObject flagR, int scoreR, int pointR)
		{
			var textL = flagL.GetComponentInChildren<TextMesh>();
			var textR = flagR.GetComponentInChildren<TextMesh>();

			int prevCountL = 0;
			int prevCountR = 0;

			const int NUM_DIVISIONS = 20;
			for (var i = 0; i <= NUM_DIVISIONS; i++)
			{
				var currentL = (scoreL * i) / NUM_DIVISIONS;
				var currentR = (scoreR * i) / NUM_DIVISIONS;
				textL.SetText(string.Format(GameString.GetString(Message.Common_msg.PVP_TEAM_RESULT_FLAG_COUNT), currentL));
				textR.SetText(string.Format(GameString.GetString(Message.Common_msg.PVP_TEAM_RESULT_FLAG_COUNT), currentR));

				if (prevCountL != currentL || prevCountR != currentR)
					SoundManager.Instance.PlaySE("160_e_team_point", -1f, 0f, false);

				prevCountL = currentL;
				prevCountR = currentR;
				
				yield return null;
			}
			
			ShowAddingPoint(m_leftAddPointEffect, textL.transform.position, pointL);
			ShowAddingPoint(m_rightAddPointEffect, textR.transform.position, pointR);
			
			yield return new WaitForSeconds(0.3f);
		}
		
		/// <summary>
		/// Pops the buyout row from its flattened state and labels each side as bought out or not.
		/// The loop only paces 21 frames before the point effects appear.
		/// </summary>
		private IEnumerator	UpdateBuyupPoint(GameObject buyoutL, bool isBuyoutL, int pointL, GameObject buyoutR, bool isBuyoutR, int pointR)
		{
			if (isBuyoutL || isBuyoutR) {
				SoundManager.Instance.PlaySE("161_e_acquire_head", -1f, 0f, false);
			}

			var textL = buyoutL.GetComponentInChildren<TextMesh>();
			var textR = buyoutR.GetComponentInChildren<TextMesh>();
			iTween.ScaleTo(buyoutL, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
			iTween.ScaleTo(buyoutR, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
			
			textL.SetText(isBuyoutL ? GameString.GetString(Message.Common_msg.PVP_TEAM_RESULT_BUYOUT) : GameString.GetString(Message.Common_msg.PVP_TEAM_RESULT_NOT_BUYOUT));
			textR.SetText(isBuyoutR ? GameString.GetString(Message.Common_msg.PVP_TEAM_RESULT_BUYOUT) : GameString.GetString(Message.Common_msg.PVP_TEAM_RESULT_NOT_BUYOUT));

			const int NUM_DIVISIONS = 20;
			for (var i = 0; i <= NUM_DIVISIONS; i++)
			{
				var pointDiffL = (pointL * i) / NUM_DIVISIONS;
				var pointDiffR = (pointR * i) / NUM_DIVISIONS;
				yield return null;
			}
			ShowAddingPoint(m_leftAddPointEffect, textL.transform.position, pointL);
			ShowAddingPoint(m_rightAddPointEffect, textR.transform.position, pointR);

			yield return new WaitForSeconds(0.3f);
		}
		
		/// <summary>
		/// For 30 frames both totals show random five-digit rolls as a slot-machine effect. The
		/// real totals are then written with a punch-scale.
		/// </summary>
		private IEnumerator UpdateTotalPoint(int leftTotalPoint, int rightTotalPoint)
		{
			var totalL = m_teamLTotalScoreText.GetComponent<tk2dTextMesh>();
			var totalR = m_teamRTotalScoreText.GetComponent<tk2dTextMesh>();

			for (var i = 0; i < 30; i++)
			{
				totalL.SetText(string.Format("{0:#,0}Pt", GenerateRandomNumber(5)));
				totalR.SetText(string.Format("{0:#,0}Pt", GenerateRandomNumber(5)));

				SoundManager.Instance.PlaySE("160_e_team_point", -1f, 0f, false);

				yield return null;
			}
			
			iTween.PunchScale(this.m_teamLTotalScoreText, new Vector3(0.4f, 0.4f), 0.5f);
			iTween.PunchScale(this.m_teamRTotalScoreText, new Vector3(0.4f, 0.4f), 0.5f);
			
			totalL.SetText(string.Format("{0:#,0}Pt", leftTotalPoint));
			totalR.SetText(string.Format("{0:#,0}Pt", rightTotalPoint));
		}

		/// <summary>
		/// Random.Range with int arguments excludes the upper bound, so each character is a digit
		/// from 0 to 9, and length 5 gives rolls such as 04821.
		/// </summary>
		private string GenerateRandomNumber(int length)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < length; i++) {
				sb.Append(Random.Range(0, 10).ToString());
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// Runs the five category rows strictly in sequence, then reveals the totals and the
		/// outcome. A draw shows a bouncing draw icon. A win adds a looping punch and a halo. A
		/// loss tilts the text 6 degrees after a 1 s delay. The team model's animation is set from
		/// the outcome.
		/// </summary>
		public IEnumerator AppearResult()
		{
			var leftTeam = m_finishModel.GetLeftTeam();
			var rightTeam = m_finishModel.GetRightTeam();
			
			yield return StartCoroutine(UpdateProgress(m_teamLScore[0], leftTeam.population, leftTeam.populationPoint, m_teamRScore[0], rightTeam.population, rightTeam.populationPoint));
			yield return StartCoroutine(UpdateProgress(m_teamLScore[1], leftTeam.coin, leftTeam.coinPoint, m_teamRScore[1], rightTeam.coin, rightTeam.coinPoint));
			yield return StartCoroutine(UpdateProgress(m_teamLScore[2], leftTeam.area, leftTeam.areaPoint, m_teamRScore[2], rightTeam.area, rightTeam.areaPoint));
			yield return StartCoroutine(UpdateFlagPoint(m_teamLScore[3], leftTeam.flag, leftTeam.flagPoint, m_teamRScore[3], rightTeam.flag, rightTeam.flagPoint));
			yield return StartCoroutine(UpdateBuyupPoint(m_teamLScore[4], leftTeam.buyUpHeadOffice, leftTeam.buyUpHeadOfficePoint, m_teamRScore[4], rightTeam.buyUpHeadOffice, rightTeam.buyUpHeadOfficePoint));
			
			yield return new WaitForSeconds(0.5f);
			
			// The shared effects are still visible from the buyout row, so they are hidden before
			// the totals roll.
			m_leftAddPointEffect.gameObject.SetActive(false);
			m_rightAddPointEffect.gameObject.SetActive(false);
			yield return StartCoroutine(UpdateTotalPoint(leftTeam.totalPoint, rightTeam.totalPoint));
			yield return new WaitForSeconds(0.1f);
			
			SoundManager.Instance.PlaySE("056_e_build_ex", -1f, 0f, false);
			
			if (m_finishModel.IsDraw()) {
				this.m_myTeamAnim = "thinking";
				this.m_drawIcon.transform.localScale = new Vector3(2f, 2f);
				iTween.ScaleTo(this.m_drawIcon, iTween.Hash("scale", Vector3.one, "time", 0.8f, "easetype", iTween.EaseType.easeOutBounce));

				yield return new WaitForSeconds(0.5f);
			} else {
				if (m_finishModel.IsOwnTeamWin()) {
					m_winLoseText.gameObject.transform.localScale = new Vector3(2f, 2f);
					iTween.ScaleTo(this.m_winLoseText, iTween.Hash("scale", Vector3.one, "time", 0.5f));

					yield return new WaitForSeconds(0.5f);
					
					// With loopType set to loop, the punch keeps repeating, and nothing here stops
					// it.
					iTween.PunchScale(this.m_winLoseText, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 1f), "time", 1f, "loopType", "loop"));

					this.halo.transform.position = this.m_winLoseText.transform.position;
					this.halo.transform.SetZ(-1f);
					iTween.ScaleTo(this.halo, iTween.Hash("scale", new Vector3(2, 2, 1), "time", 1f, "easetype", iTween.EaseType.easeOutQuad));
				} else {
					m_winLoseText.gameObject.transform.localScale = new Vector3(2f, 2f);
					iTween.ScaleTo(this.m_winLoseText, iTween.Hash("scale", Vector3.one, "time", 0.5f));

					yield return new WaitForSeconds(0.5f);
					iTween.RotateTo(this.m_winLoseText, iTween.Hash("z", 6, "time", 0.5f, "delay", 1f, "easetype", iTween.EaseType.easeOutBounce));
				}
				
				m_myTeamAnim = (m_finishModel.IsOwnTeamWin()) ? "jump" : "thinking";
			}
		}
		
		/// <summary>
		/// The title, the result root and the team model leave the screen while the personal and
		/// reward sections slide in after 0.5 s. The personal results and the total then pop in,
		/// and the player animation is chosen from overallRank. Finally, boosted rewards count up
		/// their extra value.
		/// </summary>
		public IEnumerator AppearReward()
		{
			iTween.MoveTo(this.titleLogo, iTween.Hash("x", -2000f, "islocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeInQuad));
			iTween.MoveTo(this.m_resultRoot, iTween.Hash("x", -2000f, "islocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeInQuad));
			iTween.MoveTo(this.m_myTeam, iTween.Hash("position", new Vector3(0f, -200f, 0f), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
			
			iTween.MoveTo(this.m_personalResultRoot, iTween.Hash("x", 0f, "islocal", true, "time", 0.5f, "delay", 0.5f, "oncompletetarget", this.gameObject, "easeType", iTween.EaseType.easeOutQuad));
			iTween.MoveTo(this.m_rewardRoot, iTween.Hash("x", 0f, "islocal", true, "time", 0.5f, "delay", 0.5f, "easeType", iTween.EaseType.easeOutQuad));

			yield return new WaitForSeconds(1.5f);
			
			foreach (var result in this.m_personalResults) {
				// Inactive entries are skipped and add no delay.
				if (result.activeInHierarchy) {
					iTween.ScaleTo(result, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
					SoundManager.Instance.PlaySE("118_e_pvp_result_mob", -1f, 0f, false);

					yield return new WaitForSeconds(0.2f);
				}
			}

			yield return new WaitForSeconds(1f);
			
			//personal total result
			this.m_personalTotalResult.transform.localScale = new Vector3(5f, 5f);
			iTween.ScaleTo(this.m_personalTotalResult, iTween.Hash("scale", Vector3.one, "time", 0.5f));
			ParticleRenderer particle = this.m_personalTotalResult.GetComponentInChildren<ParticleRenderer>();
			if (particle != null) {
				particle.enabled = true;
			}
			
			// Rank 1 gives jump, ranks 2 and 3 give idle, and rank 4 or lower gives thinking.
			m_playerAnim =  (m_finishModel.overallRank < 4) ? ((m_finishModel.overallRank < 2) ? "jump" : "idle") : "thinking";
			
			SoundManager.Instance.PlaySE("056_e_build_ex", -1f, 0f, false);
			
			yield return new WaitForSeconds(1.5f);
			
			// Loops over rewards.Count but indexes battleRewards and pvpRewards in parallel, so
			// battleRewards needs at least that many entries in the same order. A rate of 100
			// means no bonus; a rate of 130 passes 30 to ShowAddionalPoint.
			for (int i = 0; i < m_finishModel.rewards.Count; i++) {
				var reward = m_finishModel.battleRewards[i];
				if ((int)reward.rate == 100) {
					continue;
				}
				
				pvpRewards[i].ShowAddionalPoint((int)reward.rate - 100);
				iTween.PunchScale(pvpRewards[i].num.gameObject, new Vector3(0.4f, 0.4f, 1f), 0.5f);
			}
			
			yield return new WaitForSeconds(0.2f);
			
			// Sixteen frames with t from 0 to 15. t / 15 scales the offset from zero up to the
			// full GetExtraValueOffset at t 15, and each step re-runs Setup with the larger
			// offset.
			for (var t = 0; t <= 15; t++) {
				for (int i = 0; i < m_finishModel.rewards.Count; i++) {
					var reward = m_finishModel.battleRewards[i];
					if ((int)reward.rate == 100) {
						continue;
					}
					
					var offset = reward.GetExtraValueOffset() * t / 15;
					pvpRewards[i].Setup(reward.reward, offset);
					
					SoundManager.Instance.PlaySE("160_e_team_point", -1f, 0f, false);
				}
				
				yield return null;
			}
		}
		
		/// <summary>
		/// Slides the personal and reward sections off to the left, then the rating panel in after
		/// 0.5 s. When that move ends, iTween calls OnCompleteAppearRating by name, so renaming
		/// that method breaks the hand-off.
		/// </summary>
		public void RemoveRewardAndAppearRate(System.Action callback)
		{
			prizeCallback = callback;
			iTween.MoveTo(this.m_personalResultRoot, iTween.Hash("x", -2000f, "islocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeInQuad));
			iTween.MoveTo(this.m_rewardRoot, iTween.Hash("x", -2000f, "islocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeInQuad));
			iTween.MoveTo(this.m_rateRoot.gameObject, iTween.Hash("x", 0f, "islocal", true, "time", 0.5f, "delay", 0.5f, "oncomplete", "OnCompleteAppearRating", "oncompletetarget", this.gameObject, "easeType", iTween.EaseType.easeOutQuad));
		}
		
		/// <summary>
		/// Reached through iTween's oncomplete message, which Unity's SendMessage can deliver to
		/// private methods.
		/// </summary>
		private void OnCompleteAppearRating()
		{
			this.m_rateRoot.Play(prizeCallback);
		}
		
		/// <summary>
		/// Scales the buttons up from the zero scale that Awake gave them.
		/// </summary>
		public void AppearButtons()
		{
			iTween.ScaleTo(this.m_buttonOk, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
			iTween.ScaleTo(this.m_buttonInfo, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
		}
		
		/// <summary>
		/// Reapplying the states every frame keeps the chosen animations on every Animator under
		/// each model.
		/// </summary>
		protected override void Update()
		{
			base.Update();
			this.PlayVisitorAnime(this.m_playerModel, this.m_playerAnim);
			this.PlayVisitorAnime(this.m_myTeam, this.m_myTeamAnim);
		}
		
		/// <summary>
		/// Calls Play only on animators whose layer-0 state is not already the requested one, so a
		/// running state is not restarted every frame.
		/// </summary>
		private void PlayVisitorAnime(GameObject obj, string animeName)
		{
			Animator[] animes = obj.GetComponentsInChildren<Animator>();
			foreach (Animator anime in animes) {
				if (anime.GetCurrentAnimatorStateInfo(0).IsName(animeName)) {
					continue;
				}
				
				anime.Play(animeName);
			}
		}
		
		/// <summary>
		/// Disposes the ResultPodiumViewModel bound to this object. It does nothing when there is
		/// no binding context or when the view model has another type, because the as-cast then
		/// yields null.
		/// </summary>
		public void Cleanup()
		{
			var bindingContext = GetComponent<Binders.BindingContext>();
			if (bindingContext == null) {
				return;
			}
			
			var context = bindingContext.viewModel as ViewModels.ResultPodiumViewModel;
			if (context == null) {
				return;
			}
			
			context.Dispose();
		}
	}
}
