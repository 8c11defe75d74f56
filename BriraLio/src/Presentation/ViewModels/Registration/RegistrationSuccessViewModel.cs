/*
 * Declares only a constructor that passes its callback to BaseViewModel; the callback interface
 * adds nothing to IBaseCallback.
 */
using BriraLio.Presentation.ViewModels.Base;

namespace BriraLio.Presentation.ViewModels.Registration
{
    public sealed partial class RegistrationSuccessViewModel : BaseViewModel<RegistrationSuccessViewModel.IRegistrationSuccessCallback>
    {
        public RegistrationSuccessViewModel(IRegistrationSuccessCallback callbackListener) : base(callbackListener)
        {
        }


        public interface IRegistrationSuccessCallback : IBaseCallback
        {
        }
    }
}
