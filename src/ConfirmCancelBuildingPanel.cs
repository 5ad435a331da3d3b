/*
 * Confirms either cancelling or instantly finishing the selected building; the mode comes from
 * isCancelMode, and a pending buyout switches cancelling from the build to the buyout.
 */
using UnityEngine;
using President;
using President.Models;
using President.Grid;

public class ConfirmCancelBuildingPanel : Panel {

    public TextMesh Cost;
	public TextMesh message;
	private Building m_targetBuilding;
	public bool isCancelMode{ get; set; }
	
	protected void Awake(){
		m_targetBuilding =GridInput.Instance.selectedBuilding;
		// The title follows the same buyout check that Apply uses.
		message.SetText(Session.current.buyouts.GetLatestBuyoutModel(m_targetBuilding.buildingModel) == null ? 
						GameString.GetString(Message.Common_msg.BUILDING_CANCEL_TITLE): 
						GameString.GetString(Message.Common_msg.BUYOUT_CANCEL_TITLE), 
						string.Empty);
	}

    protected void Close()
    {
        this.Hide();
    }

    protected void Apply()
    {
		// A null or destroyed building skips the action, but the panel still hides.
		if(m_targetBuilding){
			if(isCancelMode){
				if(Session.current.buyouts.GetLatestBuyoutModel(m_targetBuilding.buildingModel) != null){
					m_targetBuilding.CancelBuyout ();
				}else{
					m_targetBuilding.CancelBuild();
				}
				
			}else{
				m_targetBuilding.CompleteNow(false);
			}
		}
        this.Hide ();
    }
	
}
