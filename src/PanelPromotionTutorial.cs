/*
 * Promotion tutorial panel that plays fixed jingles and sound effects through the SoundManager
 * singleton. PlayJump starts a coroutine that keeps the player's child Animator looping its "jump"
 * state.
 */
using System.Collections;
using UnityEngine;

namespace President
{
public class PanelPromotionTutorial : Panel
{
    public GameObject m_player = default(GameObject);

    public void PlayStartSE()
    {
        global::Singleton<SoundManager>.I.PlaySE("011_jingle_pvpresult", -1);
    }

    public void PlayBGM()
    {
        global::Singleton<SoundManager>.I.PlayBGM("1016_bgm_attack_result");
    }

    public void PlayAppearModelSE()
    {
        global::Singleton<SoundManager>.Instance.PlaySE("024_tap_item_get", -1);
    }

    public void PlayAppearRankSE()
    {
        global::Singleton<SoundManager>.I.PlaySE("056_e_build_ex", -1);
    }

    public void PlayAppearRankIcon()
    {
        global::Singleton<SoundManager>.Instance.PlaySE("114_e_pvp_promotion", -1);
    }

    public void PlayJump()
    {
        this.StartCoroutine(Playing());
    }

    /// <summary>
    /// The Animator is looked up once when the coroutine starts; a missing one ends the coroutine
    /// at once. Otherwise it plays "jump" and skips a frame so the change takes effect. It then
    /// waits while layer 0 stays in "jump" and replays it, until the Animator is destroyed.
    /// </summary>
    private IEnumerator Playing()
    {
        Animator anim = this.m_player.GetComponentInChildren<Animator>();
        while (true)
        {
            if (anim != null)
            {
                anim.Play("jump");
            }
            else
            {
                yield break;
            }
            yield return null;
            while (anim != null && anim.GetCurrentAnimatorStateInfo(0).IsName("jump"))
            {
                yield return null;
            }
        }
    }
}
}
