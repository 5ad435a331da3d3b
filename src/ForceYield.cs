/// <summary>
/// Yielded by a long coroutine that is run in time slices (Main.ProcessDevided, PanelBuild) to end
/// the current slice here: the rest runs on a later frame.
/// </summary>
public class ForceYield
{
}
