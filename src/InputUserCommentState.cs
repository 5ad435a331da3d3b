/*
 * Profile comment screen. It shows the InputUserCommentPanel with an empty view model and returns
 * to MyProfileState on a close or back request, on the device back button, or when the panel hides
 * itself.
 */
using Message;
using President.ViewModels;

namespace President
{
    namespace App
    {
        namespace MainStates
        {
            namespace SetUpStates
            {
                public class InputUserCommentState : SetUpStates.Base
                {
                    InputUserCommentViewModel m_viewModel;
                    PanelSetUserComment m_panel;

                    protected override void EnterImpl()
                    {
                        m_viewModel = new InputUserCommentViewModel();
                        m_viewModel.OnRequestClose += OnClose;
                        m_viewModel.OnRequestBack += OnClose;
                        m_panel = panels.Show<PanelSetUserComment>("InputUserCommentPanel", m_viewModel);
                        // Also returns to the profile when the panel hides on its own, besides the
                        // view model's close and back.
                        m_panel.OnHide += OnClose;
                    }

                    public override void OnBack()
                    {
                        OnClose();
                    }

                    void OnClose()
                    {
                        Enter<MyProfileState>();
                    }
                }
            }
        }
    }
}
