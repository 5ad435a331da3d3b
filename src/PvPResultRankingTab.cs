/*
 * Sets up one ranking row. Setup stores the panel, the self flag, the ranked user and the visitor,
 * so it must run before Unity calls Start. Start reads the bound view model and styles the row:
 * the outline colour comes from the matching multiplayer rank-list entry, the player's own row
 * gets yellow text, a rank icon is chosen from the two-digit rank, and the visitor's face icon is
 * set. OnPushFollow hides the button and sends a follow request, and Cleanup disposes the view
 * model.
 */
using President.Binders;
using President.Grid;
using President.Models;
using President.ViewModels;
using UnityEngine;

public class PvPResultRankingTab : MonoBehaviour
{
    private PanelPvPResultRanking parentPanel;

    private bool isMyself;
    private Visitor visitor;
    private RankedUserModel userModel;

    private RankingEntryViewModel viewModel;

    [SerializeField]
    private tk2dSprite rankIcon;
    [SerializeField]
    private FaceIcon visitorIcon;
    [SerializeField]
    private TextMeshHelper nameText;
    [SerializeField]
    private Button button;
    public Button Button { get { return this.button; } }

    private BindingContext bindingContext;

    public void Setup(PanelPvPResultRanking parentPanel, bool isMyself, RankedUserModel rankedUserModel, Visitor visitor)
    {
        this.parentPanel = parentPanel;
        this.isMyself = isMyself;
        this.visitor = visitor;
        this.userModel = rankedUserModel;
    }

    void Start ()
    {
        bindingContext = GetComponent<BindingContext>();
        viewModel = bindingContext.viewModel as RankingEntryViewModel;

        if (viewModel == null)
        {
            // Without a view model or a matching rank-list entry, the row stays unstyled, and the
            // visitor icon is not set up.
            return;
        }

        var user = Session.current.SearchUserModelFromId(viewModel.user.userId);
        PvPRankTab rankEntry = GameUI.Instance.MultiUI.PvPRankList.SearchTab(user);
        if (rankEntry == null)
        {
            return;
        }
        this.nameText.outlineColor = rankEntry.GetNameColor();
        // Other rows keep the text mesh's current colour.
        this.nameText.SetColor(this.isMyself ? Color.yellow : this.nameText.textMesh.color);
        // The rank is padded to two digits: rank 3 selects CB_UI_Icon_BattleRank03_A_001.
        this.rankIcon.SetSprite("CB_UI_Icon_BattleRank" + viewModel.rank.ToString("00") + "_A_001");

        this.visitorIcon.Setup(this.visitor);
    }
	
	void Update ()
    {
	}

    private void OnPushFollow(Button button)
    {
        // A row set up with no panel ignores follow presses.
        if (this.parentPanel == null)
        {
            return;
        }

        // Hidden right away so the button cannot be pressed again while the request is pending.
        // The callback then refreshes the UI view model.
        button.gameObject.SetActive (false);
        UserRelationshipModel.SetFollow(userModel.id, true, m =>
        {
            button.gameObject.SetActive(false);
            GameUI.Instance.viewModel.SetDirty();
        });
    }

    public void Cleanup()
    {
        if (viewModel != null)
        {
            viewModel.Dispose();
        }
    }
}
