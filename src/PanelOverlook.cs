/*
 * Overlook panel whose viewModel is the attached BindingContext's view model cast to
 * OverlookViewModel, or null for another type.
 */
using UnityEngine;
using President;
using President.Views;
using President.Binders;
using President.ViewModels;

[UnselectGrid]
[DontLockGridInput]
[DontUseBlur]
public class PanelOverlook : Panel
{
    public OverlookViewModel viewModel
    {
        get { return GetComponent<BindingContext>().viewModel as OverlookViewModel; }
    }
}
