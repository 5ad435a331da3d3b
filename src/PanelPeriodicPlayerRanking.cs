/*
 * Drives sounds and looping character animations on a periodic ranking result screen. Sound
 * methods play fixed clips through the SoundManager singleton. SetUp stores which side won.
 * PlayMobs reads that flag: the winning group's mobs loop "jump" and the other group loops
 * "thinking". Animation methods each start a Playing coroutine that keeps replaying one state on a
 * given Animator.
 */
using System.Collections;
using UnityEngine;

namespace President
{
public class PanelPeriodicPlayerRanking : Panel
{
    /// <summary>
    /// Defaults to false, so PlayMobs before SetUp treats the zach side as the winner.
    /// </summary>
    private bool m_isBillCompanyWin = default(bool);
    public GameObject m_zachMobs = default(GameObject);
    public GameObject m_billMobs = default(GameObject);
    public GameObject m_player = default(GameObject);

    public void SetUp(bool isBillCompanyWin)
	{
		this.m_isBillCompanyWin = isBillCompanyWin;
	}

	public void PlayStartSE()
    {
        global::Singleton<SoundManager>.I.PlaySE("011_jingle_pvpresult", -1);
    }

    public void PlayBGM()
    {
        global::Singleton<SoundManager>.I.PlayBGM("1016_bgm_attack_result");
    }

    public void PlayResultSE()
    {
        global::Singleton<SoundManager>.I.PlaySE("056_e_build_ex", -1);
    }

    public void PlayRewardSE()
    {
        global::Singleton<SoundManager>.Instance.PlaySE("162_e_team_reward", -1);
    }

    public void PlayRankUpSE()
    {
        global::Singleton<SoundManager>.Instance.PlaySE("006_jingle_city_rankup", -1);
    }

    public void PlayRankDownSE()
    {
        global::Singleton<SoundManager>.Instance.PlaySE("025_e_depot_item", -1);
    }

    public void PlayJump()
    {
        Animator anim = this.m_player.GetComponentInChildren<Animator>();
        this.StartCoroutine(this.Playing(anim, "jump"));
    }

    /// <summary>
    /// Every Animator under each mob root gets its own coroutine. With isBillCompanyWin true, bill
    /// mobs jump and zach mobs think; with false it is reversed.
    /// </summary>
    public void PlayMobs()
    {
        Animator[] bilLMobs = this.m_billMobs.GetComponentsInChildren<Animator>();
        Animator[] zachMobs = this.m_zachMobs.GetComponentsInChildren<Animator>();
        foreach (Animator item in bilLMobs)
        {
            this.StartCoroutine(this.Playing(item, m_isBillCompanyWin ? "jump" : "thinking"));
        }
        foreach (Animator item2 in zachMobs)
        {
            this.StartCoroutine(this.Playing(item2, m_isBillCompanyWin ? "thinking" : "jump"));
        }
    }

    public void PlayThinking()
    {
        Animator anim = this.m_player.GetComponentInChildren<Animator>();
        this.StartCoroutine(this.Playing(anim, "thinking"));
    }

    /// <summary>
    /// Replays the state each time it ends, for as long as the Animator exists. It stops only when
    /// anim becomes null or destroyed, or when this object's coroutines stop.
    /// </summary>
    private IEnumerator Playing(Animator anim, string animation)
    {
        while (true)
        {
            if (anim != null)
            {
                anim.Play(animation);
            }
            else
            {
                yield break;
            }
            // Play takes effect on a later animator update, so one frame is skipped before
            // checking the state. Otherwise the check could see the old state and replay at once.
            yield return null;
            // Waits while layer 0 is still in the named state; once it changes, the outer loop
            // plays it again.
            while (anim != null && anim.GetCurrentAnimatorStateInfo(0).IsName(animation))
            {
                yield return null;
            }
        }
    }
}
}
