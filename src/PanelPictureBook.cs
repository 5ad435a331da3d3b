/*
 * Picture book panel that asks its view model to advertise a new item about once every 61 frames
 * while the panel updates.
 */
using UnityEngine;
using President.Views;
using President.Binders;
using President.ViewModels;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelPictureBook : Panel
{
    private int m_lastAdvertiseFrame = 0;

    private void Close()
    {
        this.Hide();
    }

    protected override void Update()
    {
        base.Update();
        // Example: last advertised at frame 100, the next call happens at frame 161. The frame is
        // only recorded when a view model exists, so while it is null the check repeats every
        // frame.
        if (Time.frameCount - this.m_lastAdvertiseFrame > 60)
        {
            BindingContext context = base.GetComponent<BindingContext>();
            // A direct cast: a null view model passes and is skipped below.
            PictureBookViewModel viewModel = (PictureBookViewModel)context.viewModel;
            if (viewModel != null)
            {
                viewModel.AdvertiseNewItem();
                this.m_lastAdvertiseFrame = Time.frameCount;
            }
        }
    }
}
