/*
 * Picture book item window. SetUp picks an open type before Start runs. In Start, the special type
 * hides the close button and animates one reveal. It is either the "new" icon for a first catch
 * (amount 1) or a medal chosen by rewardCount. Only the normal type subscribes Close to the view
 * model's OnRequestClose. Close removes that subscription and hides the window.
 */
using President.Binders;
using President.ViewModels;
using President.Views;
using System.Collections;
using UnityEngine;

/// <summary>
/// 図鑑のアイテムウインドウ
/// </summary>
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelPictureBookItemWindow : Panel
{
    public enum OpenType
    {
        NORMAL,
        SPECIAL, // 初コンプ時の演出を再生
    }
    [SerializeField]
    private GameObject m_newIcon;
    [SerializeField]
    private GameObject m_bronzeMedal;
    [SerializeField]
    private GameObject m_silverMedal;
    [SerializeField]
    private GameObject m_goldMedal;
    [SerializeField]
    private GameObject m_blossomShower;
    [SerializeField]
    private GameObject m_blossomExplosion;
    [SerializeField]
    private GameObject m_closeButton;
    private PictureBookItemWindowViewModel m_viewModel;
    /// <summary>
    /// Left at NORMAL, the first enum value, when SetUp is not called before Start.
    /// </summary>
    private PanelPictureBookItemWindow.OpenType m_showingType;

    private void Close()
    {
        this.m_viewModel.OnRequestClose -= new Command(this.Close);
        this.Hide();
    }
    /// <summary>
    /// Has effect only when called before Start, for example right after the panel is created,
    /// since Start reads the value once.
    /// </summary>
    public void SetUp(PanelPictureBookItemWindow.OpenType type)
    {
        this.m_showingType = type;
    }
    protected override void Start()
    {
        base.Start();
        // The view model is read here rather than earlier, so the binding context must have its
        // view model by the time Start runs.
        this.m_viewModel = (PictureBookItemWindowViewModel)base.GetComponent<BindingContext>().viewModel;
        if (this.m_showingType == PanelPictureBookItemWindow.OpenType.SPECIAL)
        {
            int amount = this.m_viewModel.amount;
            int rewardCount = this.m_viewModel.rewardCount;
            this.m_closeButton.SetActive(false);
            // First catch takes priority: with amount 1 no medal is animated, whatever rewardCount
            // is.
            if (amount == 1)
            {
                this.m_newIcon.SetActive(false);
                base.StartCoroutine(this.AnimateFirstCatch());
                return;
            }
            // rewardCount 1 picks bronze and 2 picks silver; any other value, such as 0 or 3,
            // picks gold. The chosen medal is hidden so the coroutine can reveal it.
            GameObject gameObject = (rewardCount == 1) ? this.m_bronzeMedal : ((rewardCount != 2) ? this.m_goldMedal : this.m_silverMedal);
            gameObject.SetActive(false);
            base.StartCoroutine(this.AnimateGetMedal(gameObject));
            return;
        }
        else
        {
            this.m_viewModel.OnRequestClose += new Command(this.Close);
        }
    }
    /// <summary>
    /// After a 0.5 s wait it starts the blossom shower and places the explosion on the icon before
    /// showing both. The icon then grows from 20x down to its set scale and turns from 180° on z
    /// back to its set rotation, both linear over 0.5 s. The whole window gets a 0.2 x/y punch
    /// lasting 1 s. That punch is delayed 0.5 s, so it starts as the icon lands.
    /// </summary>
    private IEnumerator AnimateFirstCatch()
    {
        yield return new WaitForSeconds(0.5f);
        this.m_blossomShower.SetActive(true);
        this.m_blossomExplosion.transform.position = this.m_newIcon.transform.position;
        this.m_blossomExplosion.SetActive(true);
        this.m_newIcon.SetActive(true);
        iTween.ScaleFrom(this.m_newIcon, iTween.Hash(new object[]
        {
            "scale",
            new Vector3(20f, 20f, 20f),
            "easeType",
            iTween.EaseType.linear,
            "time",
            0.5f
        }));
        iTween.RotateFrom(this.m_newIcon, iTween.Hash(new object[]
        {
            "rotation",
            new Vector3(0f, 0f, 180f),
            "easeType",
            iTween.EaseType.linear,
            "time",
            0.5f
        }));
        iTween.PunchScale(base.gameObject, iTween.Hash(new object[]
        {
            "amount",
            new Vector3(0.2f, 0.2f, 0f),
            "time",
            1f,
            "delay",
            0.5f
        }));
        yield break;
    }

    /// <summary>
    /// Same sequence as AnimateFirstCatch, but the explosion, scale and rotation are applied to the
    /// given medal. The medal is activated first.
    /// </summary>
    private IEnumerator AnimateGetMedal(GameObject medal)
    {
        yield return new WaitForSeconds(0.5f);
        medal.SetActive(true);
        this.m_blossomShower.SetActive(true);
        this.m_blossomExplosion.transform.position = medal.transform.position;
        this.m_blossomExplosion.SetActive(true);
        iTween.ScaleFrom(medal, iTween.Hash(new object[]
        {
            "scale",
            new Vector3(20f, 20f, 20f),
            "easeType",
            iTween.EaseType.linear,
            "time",
            0.5f
        }));
        iTween.RotateFrom(medal, iTween.Hash(new object[]
        {
            "rotation",
            new Vector3(0f, 0f, 180f),
            "easeType",
            iTween.EaseType.linear,
            "time",
            0.5f
        }));
        iTween.PunchScale(base.gameObject, iTween.Hash(new object[]
        {
            "amount",
            new Vector3(0.2f, 0.2f, 0f),
            "time",
            1f,
            "delay",
            0.5f
        }));
        yield break;
    }
}
