/*
 * Fills a reward cell: it sets the icon from the reward, then writes the amount plus an optional
 * offset in a form chosen by the reward's type. Coin, gold and battle point amounts use group
 * separators. Development point and item rewards scale the icon to 50, lower it, and show the
 * plain number. Building rewards scale the icon to 35, lower it further, and hide the number
 * unless the total is above one. Other reward types get only the icon. ShowAddionalPoint shows a
 * signed percentage in green or red and tweens it upward.
 */
using President;
using President.Models;
using UnityEngine;

public class PvPReward : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite icon;

    [SerializeField]
    public tk2dTextMesh num;
    [SerializeField]
    private tk2dTextMesh additionalPoint;

    public void Setup(Reward model, int valueOffset = 0)
    {
        this.icon.SetSprite(model.GetIcon());
        if( model is CoinReward ) {
        	var reward = model as CoinReward;
            // The value is cast to int before the offset is added, so fractions are truncated:
            // 12345.7 with offset 5 gives 12350, shown with the culture's group separator.
            num.text = ((int)reward.value + valueOffset).ToString("#,0");
        }
        else if( model is GoldReward ) {
        	var reward = model as GoldReward;
            num.text = ((int)reward.value + valueOffset).ToString("#,0");
        }
        else if (model is BattlePointReward)
        {
            var reward = model as BattlePointReward;
            num.text = ((int)reward.value + valueOffset).ToString("#,0");
        }
        else if (model is DevelopmentPointReward)
        {
            this.icon.scale = Vector3.one * 50.0f;
            this.icon.transform.localPosition = new Vector3(this.icon.transform.localPosition.x, -25.0f, this.icon.transform.localPosition.z);
            var reward = model as DevelopmentPointReward;
            this.num.text = ((int)reward.value + valueOffset).ToString();
        }
        else if( model is ItemReward ) {
            this.icon.scale = Vector3.one * 50.0f;
            this.icon.transform.localPosition = new Vector3(this.icon.transform.localPosition.x, -25.0f, this.icon.transform.localPosition.z);
	        var reward = model as ItemReward;
	        this.num.text = ((int)reward.value + valueOffset).ToString();
        }
        else if (model is BuildingReward)
        {
            this.icon.scale = Vector3.one * 35.0f;
            this.icon.transform.localPosition = new Vector3(this.icon.transform.localPosition.x, -35.0f, this.icon.transform.localPosition.z);
            var reward = model as BuildingReward;
            int val = (int)reward.value + valueOffset;
            // A total of 0 or 1 hides the count; 2 or more shows it.
            if (val > 1)
            {
                this.num.text = val.ToString();
            }
            else
            {
                this.num.gameObject.SetActive(false);
            }
        }
    }

    public void ShowAddionalPoint(int point)
    {
        // Cells without this label skip it.
        if (this.additionalPoint != null)
        {
            this.additionalPoint.gameObject.SetActive(true);
            // Negative numbers already carry a minus sign, so only the rest get a plus: 10 shows
            // +10%, -5 shows -5%, 0 shows +0%.
            this.additionalPoint.SetText((point < 0 ? string.Empty : "+") + point + "%");
            this.additionalPoint.color = (point < 0) ? Color.red : Color.green;
            // Tweens to local y 45 over half a second, starting from wherever the label sits now.
            iTween.MoveTo(additionalPoint.gameObject, iTween.Hash("y", 45.0f, "islocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
        }
    }
}
