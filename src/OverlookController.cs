using President;

/// <summary>
/// The overlook view of the city (the land information shown over the grid); its BindingContext
/// takes the overlook view model.
/// </summary>
public class OverlookController : SingletonBehaviour<OverlookController>
{
}
