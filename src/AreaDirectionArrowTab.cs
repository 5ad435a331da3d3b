/*
 * Shows up to four arrow buttons around the player's current area that lead to its neighbours.
 * SetUp places one base position per direction outside the area's maxSize rectangle and creates
 * any missing button. RefreshAreaArrowButton hides and repositions every button, then shows one
 * for each qualifying orthogonal neighbour and records that neighbour's area id in the same slot.
 * The click handlers read that slot: an unlocked arrow starts an area change, and a locked arrow
 * asks for confirmation, checks payment and releases the area. All three arrays share the
 * direction index 0..3.
 */
#region

using System.Linq;
using President;

using UnityEngine;

#endregion

using President.App;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Views;

public class AreaDirectionArrowTab : MonoBehaviour
{
    /// <summary>
    /// The slot index is the direction: 0 for y-1, 1 for x+1, 2 for x-1 and 3 for y+1. SetUp and
    /// RefreshAreaArrowButton both use this mapping.
    /// </summary>
    private Vector3[] m_basePositions = new Vector3[4];

    private GameObject[] m_directionButtons = new GameObject[4];

    /// <summary>
    /// An entry of 0 means no neighbour is recorded in that direction. Both click handlers ignore
    /// slots that are not positive.
    /// </summary>
    private int[] m_areaIds = new int[4];

    private int m_visitAreaId;

    [SerializeField]
    protected GameObject buttonRoot;

    [SerializeField]
    protected GameObject arrowButton;

    /// <summary>
    /// Number of grid cells between the area's edge and each arrow's base position.
    /// </summary>
    private int distance = 5;

    public int visitAreaId
    {
        get
        {
            return m_visitAreaId;
        }
        set
        {
            this.m_visitAreaId = value;
        }
    }

    public void RefreshAreaArrowButton()
    {
        SetUp();
        visitAreaId = 0;
        // Cleared before rebuilding so that no slot keeps an id from the previous area.
        this.m_areaIds = new int[4];
        int i;
        for (i = 0; i < this.m_directionButtons.Length; i++)
        {
            if (this.m_directionButtons[i] != null)
            {
                this.m_directionButtons[i].transform.position = this.m_basePositions[i];
                this.m_directionButtons[i].gameObject.SetActiveWeak(false);
            }
        }
        var user = Session.current.self;
        var areas = Session.current.areas;
        var level = Session.current.user.level;
        foreach (AreaDef neighboring in Session.current.user.area.def.GetNeighborings())
        {
            AreaDef def = neighboring;
            var area = areas.FirstOrDefault(a =>
                    a.def.id == @def.id && user.id
                    == a.userId);
            // Neighbours with no matching area entry are skipped while their open level is above
            // the player's level. For example, openLevel 10 is hidden at level 8 but shown as
            // locked at level 10.
            if (area == null && def.openLevel > level.id)
            {
                continue;
            }

            if (Session.current.self.area.def.id == def.id)
            {
                continue;
            }

            // 다른 유저의 지역이고 내가 그 지역을 가지고 있지 않으면 표시안함.
            if (!Session.current.isMyCity && area == null)
            {
                continue;
            }

            // 방위영역에 대한 직교변환 획득.
            var targetPointOffset = def.x - user.area.def.x;
            var sourcePointOffset = def.y - user.area.def.y;

            int arrowId;
            // Only exact unit offsets map to a direction. Diagonal or farther neighbours reach the
            // else branch and get no arrow.
            if ((targetPointOffset == 0) && (sourcePointOffset == 1))
            {
                arrowId = 3;
            }
            else if ((targetPointOffset == 0) && (sourcePointOffset == -1))
            {
                arrowId = 0;
            }
            else if ((targetPointOffset == 1) && (sourcePointOffset == 0))
            {
                arrowId = 1;
            }
            else if ((targetPointOffset == -1) && (sourcePointOffset == 0))
            {
                arrowId = 2;
            }
            else
            {
                continue;
            }

            // A later neighbour that maps to the same direction overwrites this slot.
            this.m_areaIds[arrowId] = def.id;

            this.m_directionButtons[arrowId].gameObject.SetActiveWeak(true);
            // A neighbour with no area entry for this user is shown as locked.
            SetArea(m_directionButtons[arrowId].gameObject, def, area == null);
        }
    }

    public void SetUp()
    {
        var region = Session.current.user.area.def.maxSize;

        // Each base position sits just past an edge, at the rectangle's middle, using integer
        // halving. With x 10 and width 7, the horizontal position is 10 + 3 + 1 = 14.
        this.m_basePositions[0] = GridFacade.GridToWorld(new Vector2(region.x + region.width / 2 + 1, region.y - this.distance));
        this.m_basePositions[2] = GridFacade.GridToWorld(new Vector2(region.x - this.distance, region.y + region.height / 2 + 1));
        this.m_basePositions[1] = GridFacade.GridToWorld(new Vector2(region.maxX + this.distance, region.y + region.height / 2 + 1));
        this.m_basePositions[3] = GridFacade.GridToWorld(new Vector2(region.x + region.width / 2 + 1, region.maxY + this.distance));
        for (int i = 0; i < this.m_directionButtons.Length; i++)
        {
            // Buttons are created once and reused on later refreshes. Only new buttons take their
            // position here; existing ones are moved in RefreshAreaArrowButton.
            if (this.m_directionButtons[i] == null)
            {
                this.m_directionButtons[i] = CreateButton(i);
            }
        }
    }

    /// <summary>
    /// Each clone starts hidden, and its arrow image pulses to 1.2x scale in a ping-pong loop. The
    /// sprite choice and horizontal flip per index give four variants from two images.
    /// </summary>
    private GameObject CreateButton(int arrowPos)
    {
        GameObject newObj = (GameObject)GameObject.Instantiate(arrowButton.gameObject);

        newObj.transform.parent = buttonRoot.transform;
        newObj.transform.localScale = Vector3.one;
        newObj.transform.position = m_basePositions[arrowPos];

        tk2dSprite sprite = (newObj.transform.FindChild("ArrowImage")).GetComponent<tk2dSprite>();
        switch (arrowPos)
        {
            case 0:
                break;

            case 1:
                sprite.FlipX = true;
                break;

            case 2:
                sprite.SetSprite(("CB_UI_Icon_ExpansionArrow01_A_001"));
                break;

            case 3:
                sprite.SetSprite(("CB_UI_Icon_ExpansionArrow01_A_001"));
                sprite.FlipX = true;
                break;
        }

        newObj.gameObject.SetActiveWeak(false);
        iTween.ScaleTo(sprite.gameObject, iTween.Hash("scale", Vector3.one * 1.2f, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.pingPong));

        return newObj;
    }

    public void SetArea(GameObject button, AreaDef def, bool isLocked)
    {
        // The locked and normal child buttons are always toggled as opposites, and the logo is
        // greyed out while the arrow is locked.
        button.transform.FindChild("LockedButton").gameObject.SetActiveWeak(isLocked);
        button.transform.FindChild("ArrowButton").gameObject.SetActiveWeak(!isLocked);
        tk2dSprite sprite = button.transform.FindChild("ArrowImage").FindChild("LogoImage").GetComponent<tk2dSprite>();
        sprite.SetSprite(def.logoImage, false, 0f, false);
        sprite.color = isLocked ? Color.gray : Color.white;
    }

    public void hide()
    {
        // 영지 이동 방향표시 화살표 비활성화.
        this.m_directionButtons.Where(t => t != null).ToList().ForEach(g => g.gameObject.SetActiveWeak(false));
    }

    protected void OnAreaArrowButton(Button param)
    {
        // Compares the clicked button's parent with each slot's arrow root. Only a matching slot
        // with a positive id triggers the area change.
        GameObject obj = param.transform.parent.gameObject;

        for (int i = 0; i < this.m_directionButtons.Length; i++)
        {
            if (this.m_directionButtons[i] != null && obj == this.m_directionButtons[i] && this.m_areaIds[i] > 0)
            {
                this.m_visitAreaId = this.m_areaIds[i];
                SingletonBehaviour<Main>.Instance.ChangeAreaStart(this.m_areaIds[i]); // 다른 맵의 영지 맵으로 이동.
            }
        }
    }

    protected void OnLockedAreaArrowButton(Button param)
    {
        var obj = param.transform.parent.gameObject;

        int i;
        for (i = 0; i < this.m_directionButtons.Length; i++)
        {
            if (this.m_directionButtons[i] != null && obj == this.m_directionButtons[i] && this.m_areaIds[i] > 0)
            {
                // The locked button stays hidden while confirmation is pending. It is shown again
                // if the player cancels or cannot pay.
                param.gameObject.SetActive(false);

                this.m_visitAreaId = this.m_areaIds[i];
                var def = Def<AreaDef>.Get(m_visitAreaId);

                GameUI.Instance.ConfirmAreaRelease(def, () =>
                {
                    // The release price uses only the area's point value, passed as the third
                    // PriceModel argument.
                    var price = new PriceModel(0, 0, ((AreaDef)def).point);
                    var payable = Session.current.user.IsPayable(price);
                    if (payable)
                    {
                        Session.current.user.AreaRelease((AreaDef)def);
                        SingletonBehaviour<ActionSender>.Instance.Flush();

                        // The effect is parented to the arrow root with an identity local
                        // transform, so it plays centred on the arrow.
                        var effect = (GameObject)GameObject.Instantiate(Resources.Load("Effects/CB_UI_FX_Diamond01_A_001"));
                        effect.transform.parent = param.transform.parent;
                        effect.transform.localPosition = Vector3.zero;
                        effect.transform.localRotation = Quaternion.identity;
                        effect.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        GameUI.Instance.ShowInsufficient(payable);
                        param.gameObject.SetActive(true);
                    }
                },
                () =>
                {
                    param.gameObject.SetActive(true);
                });
            }
        }
    }
}
