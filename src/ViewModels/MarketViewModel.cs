/*
 * Declares a market view model whose constructor stores nothing.
 */
using President.Models;

namespace President.ViewModels
{
    public class MarketViewModel : BasicViewModel
    {
        public MarketViewModel(UserModel user, BuildingModel build)
        {
        }
    }
}
