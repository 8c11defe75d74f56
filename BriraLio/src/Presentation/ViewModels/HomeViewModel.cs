/*
 * Binds the home page to its callbacks; adds no state or behavior beyond its base class.
 */
using BriraLio.Presentation.ViewModels.Base;

namespace BriraLio.Presentation.ViewModels
{
    public sealed partial class HomeViewModel : BaseViewModel<HomeViewModel.IHomeCallback>
    {
        public HomeViewModel(IHomeCallback callbackListener) : base(callbackListener) { }

        public interface IHomeCallback : IBaseCallback
        {
        }
    }
}
