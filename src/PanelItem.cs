/*
 * A panel that lists the products of a building definition. Showing it adds one ProductTab per
 * product item to the scroller. Choosing a tab starts production on the building's
 * ProduceController, then hides the panel.
 */
using UnityEngine;

using President.Models;
using President.Grid;
using President.Views;
using President.Models.Defs;
using Defs = President.Models.Defs;


[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelItem : Panel
{
	[SerializeField]

	private TextMesh m_Title;
	public GameObject m_BtnBack;
	public GameObject m_BtnOK;

	public Scroller m_ProductList;

	public GameObject ProductTab;

	/// <summary>
	/// The width and offset are passed to the scroller for each tab it adds.
	/// </summary>
	public float ProductTabWidth = 170;

	public Vector3 ProductTabOffset = new	Vector3(40,0,0);


	public Defs.BuildingDef m_BuildingRank;
	public GameObject	m_Building;


	protected override void OnPanelShowing()
	{
		this.ProductShow();
	}

	protected  override void Update()
	{
		base.Update();
	}

	private void ProductShow()
	{
		m_Title.text = this.m_BuildingRank.name;



        foreach (var item in this.m_BuildingRank.defaultParam.GetProductItems())
		{
            GameObject tab = this.m_ProductList.AddObject(this.ProductTab, this.ProductTabWidth, this.ProductTabOffset);
			ProductTab t = tab.GetComponent<ProductTab>();
			
			t.Init(item);
			// Each tab gets StartProduce as its ProductAction, so selecting it passes that tab's
			// product here.
			t.ProductAction = this.StartProduce;
		}
	}

    private void StartProduce(Defs.BuildingProductItemDef product)
	{
		ProduceController pd = m_Building.GetComponent<ProduceController>();
		pd.StartProduce(product);

		this.Close ();
	}


	

	private void Close()
	{
		this.Hide();
	}


}
