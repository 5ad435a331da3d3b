/*
 * Shows the grid's currently selected building as soon as the panel wakes (name, people, water,
 * electricity, description and icon), so a building must be selected before the panel is created.
 */
using UnityEngine;
using President.Models;
using President.ViewModels;
using President;
using President.Grid;

public class BuildingInformationPanel : Panel
{
	public TextMesh Name;
	public TextMesh Rank;
	public tk2dTextMesh People;
	public tk2dTextMesh Water;
	public tk2dTextMesh Electricity;
	public tk2dTextMesh Support;
	public tk2dSprite Image;
	public TextMesh Description;

	public void Awake()
	{
		BuildingModel buildingModel = GridInput.Instance.selectedBuilding.buildingModel;
		Name.SetText(buildingModel.def.name.ToString(), string.Empty);
		People.text = _format(buildingModel.GetPeopleCapacity());
		Water.text = _format(buildingModel.GetWater());
		Electricity.text = _format(buildingModel.GetElectricity());
		Description.text = buildingModel.def.description;
		Image.SetSprite(buildingModel.def.icon);
	}

	/// <summary>
	/// Signs the value and pads its integer part to four digits: 12.7 gives "+ 0012", -3.5 gives "-
	/// 0003".
	/// </summary>
	private string _format(float num)
	{
		string result = string.Empty;
		if(num >= 0)
		{
			result = string.Format("+ {0:D4}", (int)num);
		}
		else
		{
			num *= -1;
			result = string.Format("- {0:D4}", (int)num);
		}
		return result;
	}

	public void Close()
	{
		Hide();
	}
}
