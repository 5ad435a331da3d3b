/*
 * Finds the transform marked "TutorialItem". If it sits under a PanelBuild, it calls that panel's
 * tutorialInfoLocker with the configured store building definition. A missing marker or panel
 * makes the step do nothing.
 */
namespace President.Tutorial.Defs
{
	using UnityEngine;

	using President.Models;
	using Models.Defs;
	using Tweening;

	[SubClass(TutorialInstructionType.UNLOCK_INFO_BTN)]
	[Describe("UI/Infoボタンをロックする")]
	public class UnLockInfoBtnInstructions : TutorialInstruction
	{
		[SerializableField("storeID")]
		private Def<StoreBuildingDef>.Ref m_storeID;

		public override void Execute(TutorialController controller)
		{
			if (TransformMarker.Retrieve("TutorialItem") != null) {
				Transform StoreItem = TransformMarker.Retrieve ("TutorialItem").myTransform;
				if (StoreItem.GetComponentInParent<PanelBuild> () == null) {
					return;
				}
				PanelBuild panel = StoreItem.GetComponentInParent<PanelBuild> ();
				panel.GetComponent<PanelBuild> ().tutorialInfoLocker (m_storeID.Value);
			}
		}
	}
}
