/*
 * Builds a floating info panel for a selected building and keeps it above the building on screen.
 * SetBuildingInfo chooses content tags from the building's state and the viewing context. Set
 * stacks the matching child BuildingInfoContent blocks downward and sizes the panel, and
 * LateUpdate follows the building each frame by projecting it from the grid camera into the UI
 * camera. Awake must run first, because it moves all content blocks under a generated base node
 * and hides them.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using President;
using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using President.Views;
using President.Binders;
using President.ViewModels;
using President.Grid;

public class BuildingInfo : MonoBehaviour
{
	private const int PanelMargin = 10;

	/// <summary>
	/// Filled in Awake from all child content blocks; Set picks from this list by tag.
	/// </summary>
	private List<BuildingInfoContent> m_contents = new List<BuildingInfoContent>();
	/// <summary>
	/// Transform the panel follows; while it is null or destroyed, LateUpdate does nothing.
	/// </summary>
	private Transform m_followObject = null;

	[SerializeField]
	protected CameraScreenEvent m_plantCameraScreenEvent;

	[SerializeField]
	protected tk2dSlicedSprite m_panel;

	private Transform m_panelBase = null;

	/// <summary>
	/// The collider's original size and centre, recorded on the first call, which is detected by
	/// the size still being zero.
	/// </summary>
	private Vector3 m_defaultSize = Vector3.zero;
	private Vector3 m_defaultCenter = Vector3.zero;

	protected void Awake()
	{
		m_panel.transform.localPosition = Vector3.zero;

		var baseObj = new GameObject("base");
		baseObj.transform.parent = m_panel.transform;
		baseObj.transform.localPosition = Vector3.zero;
		m_panelBase = baseObj.transform;

		m_contents = GetComponentsInChildren<BuildingInfoContent>().ToList();

		foreach (var content in m_contents)
		{
			content.gameObject.SetActive(false);
			content.transform.parent = m_panelBase;
		}
	}

	public void SetBuildingInfo(Building building, BuildingInfoViewModel viewModel)
	{
		var user = GridFacade.Instance.currentUser;
		
		var isReadOnly = Session.current.isLayouting;
		// Layout mode counts as a friend view, so it hides the same owner-only lines.
		var isFriendView = isReadOnly || Session.current.isFriendView;
		var isMine = viewModel.model.user.id == Session.current.user.id;

		m_followObject = building.balloonRoot;
		
		GetComponent<BindingContext>().SetViewModel(viewModel);

		var lines = new List<string>();

		// Each string must match a content block's tag; the order here is the top-to-bottom order
		// on the panel, and tags with no matching block are skipped in Set.
		lines.Add("Name");

		if (viewModel.model.GetMaxLevel() > 1)
		{
			lines.Add("Level");
		};

		if (BuildingPromotionDef.Get(viewModel.model) != null && BuildingPromotionDef.Get(viewModel.model).level > user.level)
		{
			lines.Add("UnlockLevel");
		}

		if (ConstantsDef.Instance.commingSoonBuildingIds.Contains(viewModel.model.def.id)) {
			lines.Add("ComingSoon");
		}

		// Only the first matching state branch adds lines, so, for example, a building under
		// construction shows no mining, promotion or operating lines.
		if (!viewModel.model.completed)
		{
			// 건설 중
			lines.Add("Construction");
		}
		else if (viewModel.model.isMining && !isReadOnly)
		{
			// 채굴 중
			lines.Add("Mining");
		}
		else if (viewModel.model.isFishing && !isFriendView && isMine)
		{
			// 낚시 중
			if (VersionContext.IsCompatibleWith(112)) {
				// FishingProgress is chosen when a fishing record exists for this building, and
				// plain Fishing otherwise.
				lines.Add(Session.current.fishings.Get(viewModel.model) != null ? "FishingProgress" : "Fishing");
			}
		}
		else if (viewModel.model.toBePromotedOrRemoved)
		{
			// 프로모션 중
			lines.Add("Promotion");

			// promotion info
			if (viewModel.model.GetPeopleCapacity() > 0)
			{
				lines.Add("PeopleCapacity");
			}

			if (viewModel.model.def.activeSkill != null && !isFriendView)
			{
				lines.Add("Specialist");
			}
		}
		else if (viewModel.model.isPlantSite)
		{
			 // 식물 설치 요구
			lines.Add("PlantSite");
		}
		else if (viewModel.model.isGenerateSite)
		{
			 // 생산 장소 설치 요구
			lines.Add("GenerateSite");
		}
		else if (viewModel.model.GetArea().Any(x => user.buildings.buildableArea.Contains(x) == false))
		{
			// 수확 불가
		}
		else if(viewModel.model.def.isReleasable)
		{
			if (!isFriendView)
			{
				lines.Add("Damage");
			}
		}
		else if (viewModel.model.isPlant)
		{
			// need for payment
			if (viewModel.skillHold.Any(x => x))
			{
				lines.Add("Skill");
			}

			// In a multi session, a plant that can produce attackers shows Specialist instead of
			// Plant2.
			var isPlantAttacker = Session.current.isMulti && viewModel.model.CanProductAttacker();

			if (!viewModel.model.isCollectableProductItem && !isFriendView && !isPlantAttacker)
			{
				lines.Add("Plant2");
			}

			// also special ability
			if (viewModel.model.def.activeSkill != null && !isFriendView)
			{
				if (isPlantAttacker)
				{
					lines.Add("Specialist");
				}
			}
		}
		else
		{
			// need for payment
			if (viewModel.skillHold.Any(x => x))
			{
				lines.Add("Skill");
			}

			// operating
			if (viewModel.model.GetPeopleCapacity() > 0)
			{
				lines.Add("PeopleCapacity");
			}
			else if(viewModel.model.GetPeople() != 0)
			{
				lines.Add("People");
			}

			if(viewModel.model.GetIncreaseCoin() > 0)
			{
				lines.Add("Coin");
			}

			if (viewModel.model.isGenerateItem)
			{
				lines.Add("GenerateItem");
			}

			if (viewModel.model.GetElectricity() > 0)
			{
				lines.Add("Electricity");
			}
			
			if (viewModel.model.GetWater() > 0)
			{
				lines.Add("Water");
			}

			// special ability
			if(viewModel.model.HasShippingSkill() && !isFriendView)
			{
				lines.Add("Shipping");
			}
			
			if(viewModel.model.availablePassiveSkills.HasCasinoSkill() && !isFriendView)
			{
				lines.Add("Casino");
			}

			if(viewModel.model.HasMarketSkill() && !isFriendView)
			{
				lines.Add("Market");
			}

			if(viewModel.model.def.activeSkill != null && !isFriendView)
			{
				lines.Add("Specialist");
			}
		}

		// Calc Panel Size
		var size = Set(lines.ToArray());


		var collider = this.GetComponent<BoxCollider>();
		if (m_defaultSize == Vector3.zero)
		{
			m_defaultCenter = collider.center;
			m_defaultSize = collider.size;
		}

		collider.size = size;
		// Raising the centre by half the height plus the margin puts the collider's bottom
		// PanelMargin above this object's origin.
		collider.center = new Vector3(0, size.y / 2 + PanelMargin, 0);

		var worldPlantLoc = m_followObject.position + new Vector3(0, 50, 0);
		GetComponent<CameraScreenEvent>().FrameIn(worldPlantLoc);

		// Called directly so the panel is placed in this frame rather than one frame late.
		LateUpdate();
	}

	/// <summary>
	/// Hides every block, then for each tag in turn activates the first block with that tag and
	/// places its centre half its height below the running total, so blocks stack without gaps. The
	/// width is that of the widest block. Example: with margin 10 and blocks 100 and 60 high, the
	/// centres are at -60 and -140 and the total height is 180. A repeated tag moves the same block
	/// to the later slot.
	/// </summary>
	private Vector3 Set(string[] tags)
	{
		foreach (BuildingInfoContent content in m_contents)
		{
			content.gameObject.SetActive(false);
		}

		var size = Vector3.zero;

		size.y += PanelMargin;

		
		
		foreach (var showTag in tags)
		{
			bool predicate(BuildingInfoContent x) => x.tag == showTag;

			var content = m_contents.FirstOrDefault(predicate);
			if (content == null)
			{
				continue;
			}

			size.y += content.size.y / 2.0f;
			
			content.gameObject.SetActive(true);
			
			content.transform.localPosition = new Vector3(0, -size.y, 0);
			
			size.y += content.size.y / 2.0f;

			size.x = Mathf.Max(size.x, content.size.x);
		}

		
		size.y += PanelMargin;

		// The stack grows downward from the base, so raising the base by half the height spans it
		// from +size.y/2 to -size.y/2 about the panel's origin.
		m_panelBase.localPosition = new Vector3(0, size.y/2);

		// The panel itself is lifted by half its height plus 12 above this object.
		m_panel.transform.localPosition = new Vector3(0, size.y / 2 + 12);
		m_panel.dimensions = new Vector2(size.x, size.y);
		return size;
	}

	private void LateUpdate()
	{
		// Unity's bool check on a Transform is also false once the followed object has been
		// destroyed.
		if (!m_followObject)
		{
			return;
		}

		// The point 50 units above the balloon root is projected to the screen by the grid camera
		// and back into UI-camera world space; z is forced to 50.
		var screenPlantLoc = m_followObject.position + new Vector3(0, 50, 0) ;
		var convertUIPLoc = GridCamera.Instance.WorldToScreen(screenPlantLoc);
		var uiCamPlantLoc = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(convertUIPLoc);
		uiCamPlantLoc.z = 50;

		// Set Tutorial Position
		this.transform.position = uiCamPlantLoc;
	}
}
