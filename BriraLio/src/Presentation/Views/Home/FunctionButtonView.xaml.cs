/*
 * A Xamarin.Forms content view that builds its own FunctionButtonViewModel and hands itself to it
 * as the callback. Through this view the view model can show alerts, push pages and launch
 * external apps. Alerts go through the application's main page, and page changes use this view's
 * Navigation. Each navigation method is async void, so a caller starts the navigation but cannot
 * await it.
 */
using BriraLio.Domain.Services;
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.ViewModels.Home;
using BriraLio.Presentation.Views.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FunctionButtonView : ContentView, FunctionButtonViewModel.IFunctionButtonCallback
    {
        /// <summary>
        /// Assigned once in the constructor. It is the same object that is set as BindingContext.
        /// </summary>
        private readonly FunctionButtonViewModel viewModel;

        public FunctionButtonView()
        {
            InitializeComponent();
            // InitializeComponent runs first so the XAML elements exist before the context is
            // bound. Passing this lets the view model reach the methods below.
            BindingContext = viewModel = new FunctionButtonViewModel(this);
            // Raises a change notification for BindingContext by name, right after it is assigned.
            OnPropertyChanged(nameof(BindingContext));
        }

        #region IDialogable
        public Task DisplayAlert(string title, string message, string cancel)
        {
            // A ContentView has no DisplayAlert of its own, so the call goes to the current main
            // page.
            return Application.Current.MainPage.DisplayAlert(title, message, cancel);
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            // The task yields true when the accept button is chosen.
            return Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
        }
        #endregion

        #region IFunctionButtonCallback

        public async void ShowChatsScreen()
        {
            await Navigation.PushAsync(new Chats.ChatsMainPage());
        }

        public async void ShowHistoryScreen()
        {
            // The history page opens modally, while the chats and bus ride pages go on the
            // navigation stack.
            await Navigation.PushModalAsync(new CardUsageHistoryPage());
        }

        public async void ShowBusRideScreen()
        {
            await Navigation.PushAsync(new BusRideRecordingPage());
        }

        [Obsolete]
        public async void ShowInWebView(string url, string title, string navigatedJS)
        {
            Uri.TryCreate(url, UriKind.Absolute, out Uri uriAddress);
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Uwaga", "Podłącz się do internetu", "Zamknij");
                // Offline, only a file URI still gets the page. Any other address, also a missing
                // or relative one (no Uri), stops after the warning. The Uri is built before the
                // check so that IsFile can be tested here.
                if (uriAddress?.IsFile != true) return;
            }

            // On Android and UWP the page is wrapped in a modal NavigationPage, so it has a bar
            // coloured from the app resources. Other platforms push it onto the existing stack.
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP)
            {
                await Navigation.PushModalAsync(new NavigationPage(new WebViewPage(url, title, navigatedJS))
                {
                    BarBackgroundColor = (Color)Application.Current.Resources["ButtonBackgroundColor"],
                    BarTextColor = (Color)Application.Current.Resources["ButtonTextColor"]
                });
            }
            else
                await Navigation.PushAsync(new WebViewPage(url, title, navigatedJS));
        }

        public async void ShowApp(string buttonName, string appId, string appMarketUri)
        {
            // A null appId does nothing.
            if (appId != null)
            {
                try
                {
                    if (!DependencyService.Get<IOpenAppService>(DependencyFetchTarget.GlobalInstance).InstalledAsync(appId))
                    {

                        // When the app is missing, Launch runs only after the alert is dismissed.
                        // An installed app is launched directly, with the same arguments.
                        await Application.Current.MainPage.DisplayAlert("Informacja", "Aplikacja nie jest zainstalowana!\r\nPo kliknięciu 'OK' będziesz mógł ją zainstalować.",
                           "Ok").ContinueWith(t =>
                           {
                               DependencyService.Get<IOpenAppService>(DependencyFetchTarget.GlobalInstance).Launch(appId, appMarketUri);
                           });
                    }
                    else
                    {
                        await DependencyService.Get<IOpenAppService>(DependencyFetchTarget.GlobalInstance).Launch(appId, appMarketUri);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public async void ShowSubButtonPage(long? ParentID, string PageTitle)
        {
            // ParentID may be null and is passed on unchanged.
            await Navigation.PushAsync(new FunctionSubButtonPage(ParentID, PageTitle));
        }

        #endregion
    }
}
