// SHELL
namespace President.Models
{
	public class BuildingBombSingleEventPanel : EventPanel
	{
	}
}
