/*
 * Fills one store tab with a building's or land's price, unlock level, icons, resource figures and
 * product slots, and handles its highlights and info popups. Setup clears the tab's actions,
 * colour and collider state, prices it through SetupCost, checks the level lock, then hands off to
 * SetupBuilding or SetupLand depending on the item's type. The canBuild flag carries state across
 * these steps: the price check, the level lock and the buyable limit can each clear it, and
 * SetupBuilding reads it last to dim the icon.
 */
using System;
using Message;
using President;
using President.Models;
using President.Grid;
using President.Models.Defs;
using President.Tutorial;
using President.ViewModels;
using TM = President.Models;
using Game.Scripts;
using President.UI;
using UnityEngine;

public class BuildingTab : Scroller.ScrollObject
{
	public GameObject TabRoot;

	public tk2dSprite[] Images;

	public UIAnimationParameter Animation;

	public TextMesh TextName;

	public tk2dTextMesh[] TextCost;

	public tk2dSprite[] Products;

	public GameObject[] ShapeGrid;

	public GameObject[] TypeIcon;

	public GameObject[] lessConsumeRoot;



	public Action<IStoreItem> BuildAction;

	public Action BuyCoinAction = delegate
	{
	};

	public Action BuyCashAction = delegate
	{
	};

	public GameObject TutorialIcon;

	public GameObject LevelLockIcon;

	public GameObject Highlight;

	[SerializeField]
	private GameObject infoHighlight;

	public Animator HighlightAnimator;

	[SerializeField]
	private Animator infoHighlightAnimator;

	public TextMesh TextBuyableCount;

	public TextMesh TextPeopleCondition;

	[SerializeField]
	private GameObject ProductsRoot;

	[SerializeField]
	private GameObject Power;

	[SerializeField]
	private GameObject Water;

	[SerializeField]
	private GameObject Time;

	[SerializeField]
	private GameObject Coin;

	[SerializeField]
	private GameObject Gold;

	[SerializeField]
	private GameObject BattlePoint;

	[SerializeField]
	private GameObject Info;

	[SerializeField]
	private GameObject InfoCoin;

	[SerializeField]
	private GameObject InfoProduct;

	[SerializeField]
	private GameObject InfoBtn;

	[SerializeField]
	private Animation scaleAnime;

	/// <summary>
	/// Set back to true at the start of each Setup; later checks can only turn it false.
	/// </summary>
	private bool canBuild = true;

	/// <summary>
	/// Reads the item from the StoreItemViewModel bound on this object; if the bound view model is
	/// not a StoreItemViewModel, the `as` cast gives null and reading item throws.
	/// </summary>
	public IStoreItem Data
	{
		get
		{
			return (GetComponent<President.Binders.BindingContext>().viewModel as StoreItemViewModel).item;
		}
	}

	public bool InfoBtnState
	{
		get
		{
			return Info.activeSelf;
		}
	}

	/// <summary>
	/// True means locked: the user's effective level is still below the item's required level.
	/// </summary>
	private bool CheckLevel(UserModel user, IStoreItem store)
	{
		return user.effectiveLevel < store.requiredLevel;
	}

	private void Setup(IStoreItem store)
	{
		UserModel currentUser = GridFacade.Instance.currentUser;
		// Replaces any actions left from an earlier item with no-ops, so a reused tab does not
		// fire the last item's callbacks.
		BuildAction = delegate
		{
		};
		BuyCoinAction = delegate
		{
		};
		BuyCashAction = delegate
		{
		};
		// Restores the price colour and full icon opacity, because SetupCost and SetupBuilding
		// only ever turn them red or dim.
		TextCost[4].color = Color.white;
		Images[0].color = new Color(1f, 1f, 1f, 1f);
		canBuild = true;
		TextBuyableCount.gameObject.SetActive(false);
		// Enables every child collider again, so input switched off while showing an earlier item
		// does not carry over.
		BoxCollider[] componentsInChildren = GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider boxCollider in componentsInChildren)
		{
			boxCollider.enabled = true;
		}
		SetupCost(store);
		TextName.SetText(store.name, string.Empty);
		// Both texts use the population for the required level; the second fills the short label
		// at TextCost[6].
		TextPeopleCondition.SetText(string.Format("人口{0}人以上で解放されます。", store.requiredLevel.GetPeople()), string.Empty);
		TextCost[6].SetText(store.requiredLevel.GetPeople() + "人", string.Empty);

		if (CheckLevel(currentUser, store))
		{
			LevelLockIcon.SetActive(true);
			canBuild = false;
		}
		else
		{
			LevelLockIcon.SetActive(false);
		}
		// Every sprite in Images gets the store icon, and only Images[0] is dimmed later.
		tk2dSprite[] images = Images;
		foreach (tk2dSprite item in images)
		{
			item.SetSprite(store.icon);
		}
		if (store is StoreBuildingDef)
		{
			SetupBuilding(store as StoreBuildingDef);
		}
		else
		{
			SetupLand(store as StoreLandDef);
		}
	}

	/// <summary>
	/// Shows only the icon that matches target among coin, gold and battle point; passing any other
	/// object hides all three.
	/// </summary>
	private void ToggleCost(GameObject target)
	{
		GameObject[] costIcons = new GameObject[3] { Coin, Gold, BattlePoint };
		foreach (GameObject icon in costIcons)
		{
			icon.SetActive(target == icon);
		}
	}

	private void SetupCost(IStoreItem store)
	{
		UserModel currentUser = GridFacade.Instance.currentUser;
		PriceModel price = store.GetPrice(currentUser);
		// The first positive currency wins, in the order coin, gold, battle point. If all three
		// are zero, the price text and icons are left unchanged.
		if (price.coin > 0)
		{
			TextCost[4].SetText(price.coin.ToString(), string.Empty);
			ToggleCost(Coin);
		}
		else if (price.gold > 0)
		{
			TextCost[4].SetText(price.gold.ToString(), string.Empty);
			ToggleCost(Gold);
		}
		else if (price.point > 0)
		{
			TextCost[4].SetText(price.point.ToString(), string.Empty);
			ToggleCost(BattlePoint);
		}
		// When the price can't be paid, building is blocked and the price turns red; all three
		// shortage results use the same colour.
		PayableResult payableResult = currentUser.IsPayable(price);
		if (!payableResult)
		{
			canBuild = false;
			if (payableResult == PayableResult.InsufficientCoin)
			{
				TextCost[4].color = Color.red;
			}
			else if (payableResult == PayableResult.InsufficientGold)
			{
				TextCost[4].color = Color.red;
			}
			else if (payableResult == PayableResult.InsufficientBattlePoint)
			{
				TextCost[4].color = Color.red;
			}
		}
	}

	/// <summary>
	/// Land has no resource or product details, so all four detail rows are hidden.
	/// </summary>
	private void SetupLand(StoreLandDef store)
	{
		GameObject[] detailRows = new GameObject[4] { ProductsRoot, Power, Water, Time };
		foreach (GameObject row in detailRows)
		{
			row.SetActive(false);
		}
	}

	private void SetupBuilding(StoreBuildingDef store)
	{
		UserModel currentUser = SingletonBehaviour<GridFacade>.Instance.currentUser;
		BuildingDef buildingDef = store.building;
		TemporaryBoundBuilding temporaryBoundBuilding = buildingDef.GetTemporary();
		GameObject[] detailRows = new GameObject[4] { ProductsRoot, Power, Water, Time };
		foreach (GameObject row in detailRows)
		{
			row.SetActive(true);
		}
		// Shows each resource as the net amount: supply minus need. For example, water 10 and need
		// 3 gives "+7", and 0 and 4 gives "-4".
		TextCost[1].SetText(FormatParam(temporaryBoundBuilding.GetWater() - temporaryBoundBuilding.GetNeedWater()), string.Empty);
		TextCost[2].SetText(FormatParam(temporaryBoundBuilding.GetElectricity() - temporaryBoundBuilding.GetNeedElectricity()), string.Empty);
		TextCost[5].SetText(LanguageHelper.FormatTimeSpan(temporaryBoundBuilding.GetNeedTime(), 3), string.Empty);
		TextCost[7].SetText(FormatParam(temporaryBoundBuilding.GetIncreaseCoin()), string.Empty);
		TextCost[8].SetText(LanguageHelper.FormatTimeSpan(temporaryBoundBuilding.GetIncreaseTime(), 3), string.Empty);
		Info.SetActive(false);
		// The info popup starts closed; its coin and product sections appear only when the
		// building supplies coins or makes or generates items.
		InfoCoin.SetActive(temporaryBoundBuilding.IsCoinSupplier());
		InfoProduct.SetActive(temporaryBoundBuilding.HasGenerateItem() || temporaryBoundBuilding.HasProductItem());
		// With a purchase limit, the remaining count is shown; a count of 0 or less turns the
		// price red and blocks building.
		if (currentUser.HasBuyableLimit(buildingDef, Session.current, currentUser.effectiveLevel))
		{
			TextBuyableCount.gameObject.SetActive(true);
			int buyableNum = currentUser.GetBuyableNum(buildingDef, Session.current, currentUser.effectiveLevel);
			TextBuyableCount.SetText(string.Format(GameString.GetString(Common_msg.BUILD_BUYABLE_LIMIT), buyableNum), string.Empty);
			if (buyableNum <= 0)
			{
				TextCost[4].color = Color.red;
				canBuild = false;
			}
		}
		Vector2 rawShape = temporaryBoundBuilding.GetRawShape();
		// Chooses the grid picture by footprint area, not by shape. For example, 2×3 gives 6,
		// which shows ShapeGrid[3]. An area not in the list (such as 3) shows no grid.
		int footprintArea = (int)(rawShape.x * rawShape.y);
		ShapeGrid[0].SetActive(footprintArea == 1);
		ShapeGrid[1].SetActive(footprintArea == 2);
		ShapeGrid[2].SetActive(footprintArea == 4);
		ShapeGrid[3].SetActive(footprintArea == 6);
		ShapeGrid[4].SetActive(footprintArea == 9);
		ShapeGrid[5].SetActive(footprintArea == 12);
		ShapeGrid[6].SetActive(footprintArea == 16);
		int id = buildingDef.type.id;
		// Type ids 1–3 each have their own icon, and every id of 4 or more shares the last one; an
		// id below 1 shows none.
		TypeIcon[0].SetActive(id == 1);
		TypeIcon[1].SetActive(id == 2);
		TypeIcon[2].SetActive(id == 3);
		TypeIcon[3].SetActive(id >= 4);


		// Product slots are filled in order, generated items first and then product items, and
		// filledSlots counts them all.
		int filledSlots = 0;
		foreach (BuildingGenerateItemDef generateItem in buildingDef.defaultParam.GetGenerateItems())
		{
			Products[filledSlots].SetSprite(generateItem.item.icon);
			filledSlots++;
		}

		foreach (BuildingProductItemDef productItem in temporaryBoundBuilding.GetProductItems())
		{
			Products[filledSlots].SetSprite(productItem.item.icon);
			filledSlots++;
		}
		// Only the first three slots can be shown; a slot is visible when at least that many items
		// were filled.
		Products[0].gameObject.SetActive(filledSlots > 0);
		Products[1].gameObject.SetActive(filledSlots > 1);
		Products[2].gameObject.SetActive(filledSlots > 2);
		// The icon is dimmed only here, so land items keep full opacity even when they can't be
		// built.
		if (!canBuild)
		{
			Images[0].color = new Color(255f, 255f, 255f, 0.5f);
		}
	}

	private string FormatParam(double param)
	{
		return FormatParam(param.ToInt());
	}

	private string FormatParam(float param)
	{
		return FormatParam(param.ToInt());

	}

	/// <summary>
	/// Returns "0" for zero, a "+" prefix for positive values ("+5") and the plain minus form for
	/// negatives ("-3").
	/// </summary>
	private string FormatParam(int param)
	{
		if (param == 0)
		{
			return "0";
		}
		return (param <= 0) ? param.ToString() : ("+" + param);
	}

	public void OnSelectLessCheck()
	{
		StoreItemViewModel storeItemViewModel = GetComponent<President.Binders.BindingContext>().viewModel as StoreItemViewModel;
		if (!(storeItemViewModel is BuildingStoreItemViewModel))
		{
			return;
		}
		BuildingStoreItemViewModel buildingStoreItemViewModel = storeItemViewModel as BuildingStoreItemViewModel;
		// Each less-consume row with a positive amount is shown and hidden again after 2 seconds
		// by its own timer.
		if (buildingStoreItemViewModel.lessConsumeAmount1 > 0)
		{
			lessConsumeRoot[0].SetActive(true);
			this.InvokeAfterSeconds(2f, delegate
			{
				lessConsumeRoot[0].gameObject.SetActive(false);
			});
		}
		if (buildingStoreItemViewModel.lessConsumeAmount2 > 0)
		{
			lessConsumeRoot[1].SetActive(true);
			this.InvokeAfterSeconds(2f, delegate
			{
				lessConsumeRoot[1].gameObject.SetActive(false);
			});
		}
		if (buildingStoreItemViewModel.lessConsumeAmount3 > 0)
		{
			lessConsumeRoot[2].SetActive(true);
			this.InvokeAfterSeconds(2f, delegate
			{
				lessConsumeRoot[2].gameObject.SetActive(false);
			});
		}
		if (buildingStoreItemViewModel.lessConsumeAmount4 > 0)
		{
			lessConsumeRoot[3].SetActive(true);
			this.InvokeAfterSeconds(2f, delegate
			{
				lessConsumeRoot[3].gameObject.SetActive(false);
			});
		}
	}

	/// <summary>
	/// Opens or closes the info panel each time it is called.
	/// </summary>
	private void OnInfo()
	{
		Info.SetActive(!Info.activeSelf);
	}

	public void OnInfoBtn()
	{
		Debug.Log("through", null, false);
		// Turns the info button's child collider back on so it takes taps again.
		InfoBtn.GetComponentInChildren<BoxCollider>().enabled = true;
	}

	public override void ScrollStart()
	{
	}

	public void ScrollStartValueTo(float value)
	{
	}

	public override void ScrollFinish()
	{
	}

	public override void Scrolling()
	{
	}

	/// <summary>
	/// Switches between the normal highlight and the info highlight, each with its animator, so
	/// only one of them runs.
	/// </summary>
	public void TutorialInfoHighlight(bool active)
	{
		Highlight.SetActive(!active);
		HighlightAnimator.enabled = !active;
		infoHighlight.SetActive(active);
		infoHighlightAnimator.enabled = active;
	}

	public void SetHighlightActive(bool active)
	{
		Highlight.SetActive(active);
		HighlightAnimator.enabled = active;
		// Setting scale back to one when turning off keeps the tab from staying at the scale the
		// animation reached.
		scaleAnime.enabled = active;
		if (!scaleAnime.enabled)
		{
			scaleAnime.transform.localScale = Vector3.one;
		}
	}

	public void SetNamePosition(bool isOther)
	{
		Vector3 localPosition = TextName.transform.localPosition;
		// Name text x is 7 for the "other" layout and 15.4 otherwise; the y and z values are kept.
		localPosition.x = (isOther ? 7f : 15.4f);
		TextName.transform.UpdateLocalPosition(localPosition);
	}
}
