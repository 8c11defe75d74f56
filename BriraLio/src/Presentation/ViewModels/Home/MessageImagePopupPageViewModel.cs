/*
 * View model for a popup that shows one chat image, given at construction and never changed.
 */
using BriraLio.Presentation.ViewModels.Base;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels.Home
{
    /// <summary>
    /// Shows one chat picture full size.
    /// </summary>
    public class MessageImagePopupPageViewModel : BaseViewModel<MessageImagePopupPageViewModel.IMessageImagePopupPageCallBack>
    {
        /// <summary>
        /// Get-only, so bindings read it once.
        /// </summary>
        public ImageSource MessageImageSource { get; }

        public MessageImagePopupPageViewModel(IMessageImagePopupPageCallBack callbackListener, ImageSource messageImageSource) : base(callbackListener)
        {
            MessageImageSource = messageImageSource;
        }

        public interface IMessageImagePopupPageCallBack : IBaseCallback
        {
        }
    }
}
