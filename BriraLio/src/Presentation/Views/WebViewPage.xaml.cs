using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriraLio.Domain.Services;
using System;

namespace BriraLio.Presentation.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage
    {
        /// <summary>
        /// These identifiers go to IOpenAppService.Launch. Only iOS has a store URI, so on Android
        /// Launch gets an empty market URI.
        /// </summary>
        private const string Nextbike_Android_appID = "de.nextbike";
        private const string Nextbike_iOS_appID = "nextbike";
        private const string Nextbike_iOS_marketUri = "https://apps.apple.com/pl/app/nextbike/id504288371?l=pl#?platform=iphone";

        /// <summary>
        /// This script runs after every completed navigation. A null or empty value turns it off.
        /// </summary>
        private string NavigatedJS { get; set; }

        [Obsolete]
        public WebViewPage(string url, string title, string navigatedJS)
        {
            InitializeComponent();
            var source = new UrlWebViewSource();
            source.Url = url;
            // The handlers are attached before Source is assigned, so the first load also passes
            // through them.
            WebView.Navigated += WebView_Navigated;
            WebView.Navigating += WebView_Navigating;

            WebView.Source = source;
            Title = title;
            NavigatedJS = navigatedJS;

            // Only Android and UWP get a toolbar button here that pops the modal page.
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP)
            {
                ToolbarItems.Add(new ToolbarItem("Back", "cancel_button.png", () =>
                {
                    Application.Current.MainPage.Navigation.PopModalAsync();
                }));
            }
        }

        void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            if (NavigatedJS != null && NavigatedJS != "")
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The script is evaluated on the main thread, where the web view is accessed.
                    await WebView.EvaluateJavaScriptAsync(NavigatedJS);
                });
        }

        [Obsolete]
        void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            try {
                // new Uri throws on a malformed URL before e.Cancel is set, so the empty catch
                // below lets that navigation go ahead.
                Uri url = new Uri(e.Url);
                string navPage = url.ToString();

                if (navPage.Contains("/Navigating_NextBike_Rent"))
                {
                    // Cancelling first means the web view never loads the marker path itself.
                    e.Cancel = true;
                    string appId = "";
                    string appMarketUri = "";
                    // On any platform other than Android and iOS, appId and appMarketUri stay
                    // empty strings and are still passed on.
                    if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                    {
                        appId = Nextbike_Android_appID;
                    }
                    else if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                    {
                        appId = Nextbike_iOS_appID;
                        appMarketUri = Nextbike_iOS_marketUri;
                    }

                    // When the app is missing, Launch runs only after the alert is dismissed.
                    // ContinueWith may run off the UI thread, so the call is posted back to the
                    // main thread.
                    if (!DependencyService.Get<IOpenAppService>().InstalledAsync(appId))
                    {
                        Application.Current.MainPage.DisplayAlert("Informacja",
                            "Do wypożyczenia roweru musisz mieć zainstalowaną oficjalną aplikację NextBike!\r\n" +
                            "Po kliknięciu 'Ok' będziesz mógł ją zainstalować.",
                            "Ok").ContinueWith(t =>
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    DependencyService.Get<IOpenAppService>().Launch(appId, appMarketUri);
                                });
                            });
                    }
                    else
                    {
                        DependencyService.Get<IOpenAppService>().Launch(appId, appMarketUri);
                    }
                }
                else if (navPage.Contains("/Navigating_NextBike_Info"))
                {
                    e.Cancel = true;
                    url = new Uri("https://piaseczynskirower.pl/login");
                    // The fixed page opens through the system launcher instead of this web view.
                    Xamarin.Essentials.Launcher.TryOpenAsync(url);
                }
                else if (navPage.Contains("openhttps://"))
                {
                    e.Cancel = true;
                    url = new Uri(navPage.Replace("openhttps://", "https://"));
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Xamarin.Essentials.Launcher.TryOpenAsync(url);
                        await Application.Current.MainPage.Navigation.PopModalAsync();
                    });
                }
                else if (navPage.Contains("openhttp://"))
                {
                    e.Cancel = true;
                    url = new Uri(navPage.Replace("openhttp://", "http://"));
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Xamarin.Essentials.Launcher.TryOpenAsync(url);
                        await Application.Current.MainPage.Navigation.PopModalAsync();
                    });
                }
            } catch (Exception) { }
        }
    }
}
