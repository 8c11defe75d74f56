/*
 * View model for the QR code popup. It keeps the code text and a QR image built from it, and
 * replaces the image whenever the text is set.
 */
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.ViewModels.Helpers;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels.Home
{
    /// <summary>
    /// Holds the QR code text and regenerates the image whenever that text changes.
    /// </summary>
    public class QRCodePopupPageViewModel : BaseViewModel<QRCodePopupPageViewModel.IQRCodePopupPageCallBack>
    {
        private string _qrcodetext;
        private ImageSource _qrcodeimagesource;

        public string QRCodeText
        {
            get { return _qrcodetext; }
            // Every set rebuilds the image, even when the value is unchanged. The image change is
            // raised before the text change.
            set
            {
                _qrcodetext = value;
                QRCodeImageSource = BarCodeHelper.GenerateBarCodeImageSource(_qrcodetext, ZXing.BarcodeFormat.QR_CODE);
                OnPropertyChanged("QRCodeText");
            }
        }

        public ImageSource QRCodeImageSource
        {
            get => _qrcodeimagesource;
            // Setting the image raises its own change, so the view redraws it.
            set
            {
                _qrcodeimagesource = value;
                OnPropertyChanged("QRCodeImageSource");
            }
        }

        public QRCodePopupPageViewModel(IQRCodePopupPageCallBack callbackListener) : base(callbackListener)
        {
        }

        public interface IQRCodePopupPageCallBack : IBaseCallback, IDialogable
        {
            void CloseApp();
        }
    }
}
