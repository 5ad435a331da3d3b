/*
 * Rename screen. It shows the InputPlayerName panel with an empty view model, sets the panel up
 * for renaming, and returns to MyProfileState when the view model asks to close or go back, when
 * the device back button is pressed, or when the panel hides itself.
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
                public class InputNameState : SetUpStates.Base
                {
                    InputNameViewModel m_viewModel;
                    PanelAgreement m_panel;

                    protected override void EnterImpl()
                    {
                        m_viewModel = new InputNameViewModel();
                        m_viewModel.OnRequestClose += OnClose;
                        m_viewModel.OnRequestBack += OnClose;
                        m_panel = panels.Show<PanelAgreement>("InputPlayerName", m_viewModel);
                        // Also returns to the profile when the panel hides on its own, not only
                        // through the view model's events.
                        m_panel.OnHide += OnClose;
                        // Called on the panel instance that Show returned, after the OnHide
                        // handler is attached.
                        m_panel.InitializeAsRename();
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
