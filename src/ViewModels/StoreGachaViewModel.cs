/*
 * View model with no state or commands of its own.
 */
namespace President.ViewModels
{
    public class StoreGachaViewModel : ViewModel
    {

        public StoreGachaViewModel()
        {
        }

    }
}
