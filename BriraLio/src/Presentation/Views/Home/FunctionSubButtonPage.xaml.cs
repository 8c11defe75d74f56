/*
 * Shows a list of function buttons that sit under one parent id and carries out the navigation its
 * FunctionButtonViewModel asks for through the callback interfaces. The page hands itself to the
 * view model, which can then push a nested page of the same kind for a child id, open a web view
 * or launch an external app. Through IDialogable it lets the view model show alerts on this page.
 */
using BriraLio.Data;
using BriraLio.Domain.Services;
using BriraLio.Presentation.ViewModels.Home;
using BriraLio.Presentation.Views.Common;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriraLio.Presentation.ViewModels.Base;

namespace BriraLio.Presentation.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FunctionSubButtonPage : ContentPage, FunctionButtonViewModel.IFunctionButtonCallback, IBaseCallback, IDialogable
    {
        private readonly FunctionButtonViewModel viewModel;

        public FunctionSubButtonPage(long? ParentID, string PageTitle)
        {
            InitializeComponent();
            Title = PageTitle;
            // The page passes itself as the callback, and the same view model object is also the
            // binding target, so the XAML bindings and the callbacks share one state.
            BindingContext = viewModel = new FunctionButtonViewModel(this, ParentID);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public async void ShowChatsScreen()
        {
        }
        public async void ShowHistoryScreen()
        {
        }

        public async void ShowBusRideScreen()
        {
        }

        [Obsolete]
        public async void ShowInWebView(string url, string title, string navigatedJS)
        {
            // A missing or relative url gives no Uri; it is only needed offline, where such an
            // address stops after the alert.
            Uri.TryCreate(url, UriKind.Absolute, out Uri uriAddress);

            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Uwaga", "Podłącz się do internetu", "Zamknij");
                if (uriAddress?.IsFile != true)
                    return;
            }

#pragma warning disable 612
            // Android and UWP get a modal NavigationPage whose bar colours come from the app
            // resources. Other platforms push onto the current stack, which only works if this
            // page is hosted in a NavigationPage.
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP)
#pragma warning restore 612
            {
                await Navigation.PushModalAsync(new NavigationPage(new WebViewPage(url, title, navigatedJS))
                {
                    BarBackgroundColor = (Color)Application.Current.Resources["ButtonBackgroundColor"],
                    BarTextColor = (Color)Application.Current.Resources["ButtonTextColor"]
                });
            }
            else
            {
                await Navigation.PushAsync(new WebViewPage(url, title, navigatedJS));
            }
        }

        public async void ShowApp(string buttonName, string appId, string appMarketUri)
        {
            // A null appId does nothing at all.
            if (appId != null)
            {
                // Any exception from the install check or the launch is caught and dropped, so the
                // user sees nothing when it fails.
                try
                {
                    if (!DependencyService.Get<IOpenAppService>().InstalledAsync(appId))
                    {
                        string messageText;

                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            messageText = "Nie udało się nam znaleźć na Twoim telefonie aplikacji " + buttonName + ".\r\n" +
                                "Po kliknięciu 'OK' zostaniesz przekierowany do Apple Store, gdzie będziesz mógł zainstalować lub uruchomić aplikację.";
                        }
                        else
                        {
                            messageText = "Aplikacja nie jest zainstalowana!\r\n" +
                                "Po kliknięciu 'OK' będziesz mógł ją zainstalować.";
                        }

                        // ContinueWith runs Launch once the alert is dismissed. The task that
                        // Launch returns is not awaited.
                        await Application.Current.MainPage.DisplayAlert("Informacja", messageText, "Ok").ContinueWith((t) =>
                        {
                            DependencyService.Get<IOpenAppService>().Launch(appId, appMarketUri);
                        });
                    }
                    else
                    {
                        await DependencyService.Get<IOpenAppService>().Launch(appId, appMarketUri);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public async void ShowSubButtonPage(long? ParentID, string PageTitle)
        {
            // Each level gets a new page with its own view model, so going back returns to the
            // parent list.
            await Navigation.PushAsync(new FunctionSubButtonPage(ParentID, PageTitle));
        }

        /// <summary>
        /// Both IDialogable overloads forward to ContentPage.DisplayAlert, so the view model's
        /// dialogs appear on this page.
        /// </summary>
        Task IDialogable.DisplayAlert(string title, string message, string cancel)
            => base.DisplayAlert(title, message, cancel);

        Task<bool> IDialogable.DisplayAlert(string title, string message, string accept, string cancel)
            => base.DisplayAlert(title, message, accept, cancel);
    }
}
