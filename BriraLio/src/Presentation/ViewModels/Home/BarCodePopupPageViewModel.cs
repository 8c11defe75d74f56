/*
 * Backs a popup that shows the user's barcode: assigning BarCodeText regenerates
 * BarCodeImageSource through BarCodeHelper, using the format set in BuildConfig. Each setter
 * raises a property-change notification by name, so a bound view refreshes both the text and the
 * image.
 */
using System;
using BriraLio.Configurations;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.ViewModels.Helpers;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels.Home
{
    public class BarCodePopupPageViewModel : BaseViewModel<BarCodePopupPageViewModel.IBarCodePopupPageCallBack>
    {
        private String _barcodetext;
        private ImageSource _barcodeimagesource;

        public string BarCodeText
        {
            get { return _barcodetext; }
            set
            {
                // The setter does not compare the new value with the old one, so setting the same
                // text again still rebuilds the image and raises both notifications.
                _barcodetext = value;

                // Code 39 is used, so the text must contain only characters that Code 39 can
                // encode.
                // The image is set before the text change is announced, so listeners see a
                // matching image.
                BarCodeImageSource = BarCodeHelper.GenerateBarCodeImageSource(_barcodetext, BuildConfig.USER_BARCODE_FORMAT);
                OnPropertyChanged("BarCodeText");
            }
        }
        
        /// <summary>
        /// A value assigned directly here is replaced the next time BarCodeText is set.
        /// </summary>
        public ImageSource BarCodeImageSource
        {
            get => _barcodeimagesource;
            set
            {
                _barcodeimagesource = value;
                OnPropertyChanged("BarCodeImageSource");
            }
        }
        public BarCodePopupPageViewModel(IBarCodePopupPageCallBack callbackListener) : base(callbackListener)
        {
        }

        public interface IBarCodePopupPageCallBack : IBaseCallback, IDialogable
        {
            void CloseApp();
        }
    }
}
