/*
 * Shows a battle preview and fills four reward columns, one for each rank from 1 to 4. The back
 * button slides in from the left and the preview from above. SetRewardItems deactivates and
 * forgets the previous holders, then for each rank filters the tournament rewards, drops coin and
 * battle-point rewards, orders the rest and lays them out left to right in that rank's column.
 * Each reward is a PrefabHolder whose setup callback binds a view model and positions the clone.
 */
#region

using System.Collections;
using System.Collections.Generic;
using President;
using UnityEngine;

#endregion

using System.Linq;
using President.Binders;
using President.Models;
using President.ViewModels;

public class BattlePreview : BattleMiniPanel
{
    [SerializeField]
    private GameObject BackButton;

    [SerializeField]
    private GameObject Preview;

    /// <summary>
    /// Needs at least four entries; the index is the rank minus one.
    /// </summary>
    public GameObject[] itemColumns;

    private List<PrefabHolder<GameObject>> rewardItems = new List<PrefabHolder<GameObject>>();

    private Vector3 backButtonPos;

    private Vector3 previewPos;

    private bool initialized;

    private void Init()
    {
        this.backButtonPos = this.BackButton.transform.localPosition;
        this.previewPos = this.Preview.transform.localPosition;
        this.initialized = true;
    }

    public override void Show()
    {
        if (!this.initialized)
        {
            this.Init();
        }
        iTween.Stop(this.BackButton);
        iTween.Stop(this.Preview);
        this.BackButton.transform.localPosition = this.backButtonPos + new Vector3(-800f, 0f);
        iTween.MoveTo(this.BackButton, iTween.Hash("position", this.backButtonPos, "time", 0.5f, "islocal", true));
        this.Preview.transform.localPosition = this.previewPos + new Vector3(0f, 800f);
        iTween.MoveTo(this.Preview, iTween.Hash("position", this.previewPos, "time", 0.5f, "islocal", true));
    }

    public override void Hide()
    {
        if (!this.initialized)
        {
            this.Init();
        }
        iTween.Stop(this.BackButton);
        iTween.Stop(this.Preview);
        this.ResetPosition();
        iTween.MoveTo(this.BackButton, iTween.Hash("position", this.backButtonPos + new Vector3(-800f, 0f), "time", 0.5f, "islocal", true));
        iTween.MoveTo(this.Preview, iTween.Hash("position", this.previewPos + new Vector3(0f, 800f), "time", 0.5f, "islocal", true));
    }

    private void ResetPosition()
    {
        this.BackButton.transform.localPosition = this.backButtonPos;
        this.Preview.transform.localPosition = this.previewPos;
    }

    public void SetRewardItems(TournamentModel tournament, UserModel user)
    {
        foreach (var item in rewardItems)
        {
            item.SetActive(false);
        }
        rewardItems.Clear();

        // Loop values 0..3 map to reward ranks 1..4 and to itemColumns[0..3].
        for (int rank = 0; rank < 4; rank++)
        {
            var rankRewards = tournament.rewards.Where(model => model.rank == rank + 1);
            // The query is lazy and is evaluated when SetReward enumerates it.
            var rewards = rankRewards.Where(model => !(model.reward is CoinReward) && !(model.reward is BattlePointReward)).OrderBy(model => model.order).Select(model => model.reward);
            SetReward(this.itemColumns[rank], rewards, user);
        }
    }

    private void SetReward(GameObject column, IEnumerable<Reward> rewards, UserModel user)
    {
        var i = 0;
        foreach (var reward in rewards)
        {
            // 중첩 구문은 값 저장용입니다.
            var index = i;
            // The callback captures this iteration's index and reward, so the third reward lands
            // at x = 2 × 60 = 120 within its column.
            var holder = new PrefabHolder<GameObject>(Resources.Load("Common/BattleReward"), instance =>
            {
                var battleRewardViewModel = new BattleRewardViewModel(reward, user);
                instance.GetComponent<BindingContext>().SetViewModel(battleRewardViewModel);
                instance.transform.parent = column.transform;
                instance.transform.localPosition = new Vector2(index * 60f, 0f);
                instance.transform.localRotation = Quaternion.identity;
                instance.transform.localScale = Vector3.one;
            }, null);
            holder.SetActive(true);
            // Kept so that the next SetRewardItems call can deactivate it.
            rewardItems.Add(holder);
            i++;
        }
    }
}
