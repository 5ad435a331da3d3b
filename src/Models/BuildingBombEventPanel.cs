// SHELL
namespace President.Models
{
	public class BuildingBombEventPanel : EventPanel
	{
	}
}
