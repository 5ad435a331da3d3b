/*
 * Editor for the login user's visitor avatar (passport). The settings panel opens locked. When it
 * starts showing, a connecting lock is taken, the current passport and the avatar list are loaded,
 * and a coroutine unlocks both once all avatars have loaded. Next copies the chosen ids into
 * m_editedPassportModel and opens a confirm panel. Confirming sends SetPassport, and only on
 * success copies the values into the user's passport and returns to MyProfileState. Close and Next
 * both first report the avatars marked as viewed.
 */
using UnityEngine;
using System.Collections;
using Message;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.ViewModels;
using System.Text;

namespace President
{
	namespace App
	{
		namespace MainStates
		{
			namespace SetUpStates
			{
                public class InputPassportState : Base
				{
					/// <summary>
					/// True while SetPassport is in flight. The confirm panel's close does nothing
					/// during that time.
					/// </summary>
					private bool m_Connecting = false;
					PassportModel m_editedPassportModel = new PassportModel();
                    VisitorSettingViewModel m_viewModel;
                    VisitorSettingPanel m_panel;

                    /// <summary>
                    /// Read from GridFacade on each access, not cached.
                    /// </summary>
                    UserModel target
                    {
                        get { return GridFacade.Instance.loginUser; }
                    }

					protected override void EnterImpl()
					{
						var model = new VisitorSettingViewModel(true);
                        var panel = panels.Show<VisitorSettingPanel>("VisitorSettingPanel", model);

                        model.AvatarSpinner = panel.AvatarSpinner;
                        model.SkinColorSpinner = panel.SkinColorSpinner;
                        model.ClothColorSpinner = panel.ClothColorSpinner;
						
                        model.OnClose = () =>{
                            UpdateVisitorsNew(model);
							OnBack();
						};
						model.OnNext = () =>{
                            UpdateVisitorsNew(model);
							panel.Lock();
							m_editedPassportModel.passportId = model.selectedModelId;
							m_editedPassportModel.variationNum = model.selectedColorIndex;
							m_editedPassportModel.skinVariationNum = model.selectedSkinColorIndex;
							ShowConfirmPanel();
						};

						model.OnSetVisitorModel = (Visitor v)=>{
							if(v == null)
							{
								// A null visitor is treated as an asset loading error on the
								// frontmost layer, and dismissing it leaves the editor through
								// OnBack.
								ProcessError(Error.AssetLoadingError, (Error e) => this.OnBack(), Panel.Layer.FRONTMOST);
							}else
							{
								panel.SetModel(v);
							}
						};

                        panel.PanelShowing += () => {
							lockerControllers.Lock(Fade.Instance.VisibleConnectingLock);
							var user = target;
							model.LoadModel(user.passport.passportId, user.passport.variationNum, user.passport.skinVariationNum, true, 0);
							model.LoadAvatars();
							// The coroutine releases both the connecting lock taken here and the
							// base panel lock taken at the end of EnterImpl.
							StartCoroutine( CheckLoadAvatars(model));
						};

						m_basePanel = panel; 
                        // The panel stays unusable until CheckLoadAvatars sees every avatar
                        // loaded.
                        m_basePanel.Lock();
                    }

                    protected IEnumerator CheckLoadAvatars(VisitorSettingViewModel model)
                    {
                        while (!model.AllAvatarsLoaded()) yield return 0;
                        lockerControllers.Unlock(Fade.Instance.VisibleConnectingLock);
                        m_basePanel.Unlock();
                    }

                    protected void ShowConfirmPanel()
					{
						var vm = new VisitorConfirmViewModel();
						var panel = panels.Show<VisitorConfirmPanel>("VisitorConfirmPanel",vm);
						panel.CreateModel(m_editedPassportModel);    
						vm.OnClose = () => {
							if(m_Connecting)
								return;
							panel.Hide();
							// Cancelling confirmation unlocks the settings panel that OnNext
							// locked, so the player can keep editing.
							m_basePanel.Unlock();
						};
						vm.OnNext = () =>
						{
							m_Connecting = true;
							(m_basePanel as VisitorSettingPanel).DestroyModelRoot();
							WithNetwork(new SetPassport(m_editedPassportModel.passportId, 
								m_editedPassportModel.variationNum,
								m_editedPassportModel.skinVariationNum).Request((e1,obj1) =>{
								if(e1.hasError)
								{
									m_Connecting = false;
									GameUI.Instance.ShowAlertDialog(e1.message, ()=>{ OnBack(); });	
								}
								else
								{
									// The local passport is changed only after the server accepts
									// it, and with the values that were sent.
									target.passport.isSetPassport = true;
									target.passport.passportId = m_editedPassportModel.passportId;
									target.passport.variationNum = m_editedPassportModel.variationNum;
									target.passport.skinVariationNum = m_editedPassportModel.skinVariationNum;
									m_Connecting = false;
									OnClose();
								}
							}));
						};
					}

                    protected void UpdateVisitorsNew(VisitorSettingViewModel viewModel)
					{
						// Joins the ids of avatars marked as viewed with commas. Example: avatars
						// 3 (viewed), 5 (not viewed) and 8 (viewed) give "3,8".
						StringBuilder bid = new StringBuilder();
						bool isFirst = true;

						foreach(var a in viewModel.visitorAvatars)
						{
							if(! a.markAsViewed)
								continue;
							if(! isFirst)
								bid.Append(",");
							bid.Append(a.passportId.ToString());

							if (isFirst) {
								isFirst = false;
							}
						}

						// isFirst still true means no avatar was marked as viewed, so no request
						// is sent. When one is sent, its response is ignored.
						if (isFirst) {
							return;
						}

						VisitorSetOld request = new VisitorSetOld(bid.ToString());
						WithNetwork (request.Request ((Error e1, None obj1) => {
						}));
					}

					public override void OnBack()
					{
						OnClose();
					}

					void OnClose()
                    {
                        this.Enter<MyProfileState>();
					}
				}
			}
		}
	}
}
