/*
 * At start, sets every assigned sprite to a category icon: the pickup icon from ConstantsDef when
 * m_isPickup is set, otherwise the icon of the store category group found by m_group. Nothing
 * changes when no sprites are assigned or the group lookup returns null.
 */
using UnityEngine;

using President;
using President.Models.Defs;
using President.Grid;

public class BuildingCategoryTab : MonoBehaviour
{
	[SerializeField]
	private bool m_isPickup = false;
	
	[SerializeField]
	private tk2dSprite[] m_sprite;
	
	[SerializeField]
	public int m_group;
	
	/// <summary>
	/// Looked up through SafeGet on each access; the null result is handled in Start.
	/// </summary>
	public StoreCategoryGroupDef group
	{
		get
		{
			return Def<StoreCategoryGroupDef>.SafeGet(m_group);
		}
	}
	
	private void Start()
	{
		if(m_sprite != null && m_sprite.Length > 0)
		{
			if(m_isPickup == true)
			{
				foreach(tk2dSprite s in m_sprite)
				{
					s.SetSprite(ConstantsDef.Instance.pickupCategoryIcon);		
				}
			}
			else if(group != null)
			{
				foreach(tk2dSprite s in m_sprite)
				{
					s.SetSprite(group.icon);		
				}
			}
		}
	}
}
