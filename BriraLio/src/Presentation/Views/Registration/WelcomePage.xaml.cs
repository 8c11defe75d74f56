/*
 * Shows the welcome screen and hands the page to its view model as a callback, so the view model
 * can trigger navigation and alerts. The Proceed button forwards to the view model. Android and
 * iOS open the next screen modally inside a NavigationPage whose bar colours come from app
 * resources, and other platforms use a plain modal or stack push.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriraLio.Presentation.Views.Common;
using BriraLio.Presentation.ViewModels.Registration;
using System;
using System.Threading.Tasks;
using BriraLio.Presentation.ViewModels.Base;

namespace BriraLio.Presentation.Views.Registration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomePage : ContentPage, WelcomeViewModel.IWelcomePageCallback
    {
        private readonly WelcomeViewModel viewModel;
        public WelcomePage()
        {
            InitializeComponent();
            // The same instance serves as binding context and as click target, so bindings and the
            // handler share its state.
            BindingContext = viewModel = new WelcomeViewModel(this);
            // Only iOS enlarges the logo, to three times its XAML scale.
            if (Device.RuntimePlatform == Device.iOS) imageCityLogo.Scale = 3.0;
        }

        /// <summary>
        /// Because this is async void, the view model cannot await the navigation or catch its
        /// exceptions. A missing colour resource key throws here.
        /// </summary>
        public async void ShowManualAndNFCLoginScreen()
        {
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                await Navigation.PushModalAsync(new NavigationPage(new ChooseAuthorizationMethodPage())
                {
                    BarBackgroundColor = (Color)Application.Current.Resources["ButtonBackgroundColor"],
                    BarTextColor = (Color)Application.Current.Resources["ButtonTextColor"]
                });
            }
            else if (Device.RuntimePlatform == Device.UWP)
            {
                await Navigation.PushModalAsync(new ChooseAuthorizationMethodPage());
            }
            else
            {
                // A stack push needs this page to sit inside a NavigationPage already.
                await Navigation.PushAsync(new ChooseAuthorizationMethodPage());
            }

        }

        /// <summary>
        /// There is no UWP branch here, so UWP takes the stack push below.
        /// </summary>
        public async void ShowManualLoginScreen()
        {
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                await Navigation.PushModalAsync(new NavigationPage(new ManualCardRegistrationPage(true))
                {
                    BarBackgroundColor = (Color)Application.Current.Resources["ButtonBackgroundColor"],
                    BarTextColor = (Color)Application.Current.Resources["ButtonTextColor"]
                });
            }
            else
            {
                await Navigation.PushAsync(new ManualCardRegistrationPage(true));
            }
        }

        #region IDialogable
        Task IDialogable.DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, cancel);

        /// <summary>
        /// The result is true when the accept button is tapped.
        /// </summary>
        Task<bool> IDialogable.DisplayAlert(string title, string message, string accept, string cancel) => DisplayAlert(title, message, accept, cancel);
        #endregion    

        private void ProceedButton_Clicked(object sender, EventArgs e)
        {
            viewModel.OnProceed();
        }
    }
}
