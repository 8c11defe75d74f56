/*
 * Shows a centred logo on a white background and lets a SplashViewModel, built with this page as
 * its ISplashCallback, decide what happens next. Once the page appears, the view model's
 * PickUpScreen runs, and the page supplies the callbacks for it: a logo animation, and two ways of
 * replacing the app's root page.
 */
using System;
using System.Threading.Tasks;
using BriraLio.Domain.Services;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels;
using BriraLio.Presentation.Views.Registration;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.FirebasePushNotification;

namespace BriraLio.Presentation.Views
{
    public class SplashPage : ContentPage, SplashViewModel.ISplashCallback
    {
        private readonly SplashViewModel splashViewModel;
        private readonly Image splashImage;

        public SplashPage()
        {
            splashViewModel = new SplashViewModel(this);

            NavigationPage.SetHasNavigationBar(this, false);

            splashImage = new Image
            {
                Source = "splash_logo",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill,
            };
            // PositionProportional with 0.5, 0.5 centres the image, and AutoSize keeps its natural
            // size.
            AbsoluteLayout.SetLayoutFlags(splashImage, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(
                splashImage,
                new Rectangle(
                    0.5,
                    0.5,
                    AbsoluteLayout.AutoSize,
                    AbsoluteLayout.AutoSize
                )
            );

            var absoluteLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.White
            };

            absoluteLayout.Children.Add(splashImage);

            Content = absoluteLayout;
        }

        ~SplashPage()
        {
        }

        private void Current_OnNotificationReceived(object source, FirebasePushNotificationDataEventArgs p)
        {
            DependencyService.Get<IPushNotificationsService>().PushNotify(p);
        }

        public async Task ShowAnimation()
        {
            // Each scale step is awaited, so they run one after another for about 4.7 seconds in
            // total (2000 + 1500 + 1200 ms).
            await splashImage.ScaleTo(1f, length: 2000);
            await splashImage.ScaleTo(0.9f, length: 1500, easing: Easing.Linear);
            await splashImage.ScaleTo(1.5f, length: 1200, easing: Easing.Linear);
        }

        public async Task ShowMainPage()
        {
            try
            {
                // Any failure to update the configuration is swallowed, so navigation always
                // continues.
                await (new UseCaseFactory()).UpdateConfigUseCase().Use();
            }
            catch
            {
            }
            // On UWP the cards list is pushed onto the current navigation stack; elsewhere the
            // whole root page is replaced by the shell.
            if (Device.RuntimePlatform == Device.UWP)
                await Navigation.PushAsync(new CardsListPage());
            else Application.Current.MainPage = new ShellPage();
        }

        public async Task ShowWelcomePage()
        {
            // Both resource keys must exist in the application resources, or the indexer throws
            // before the root page changes.
            Application.Current.MainPage = new NavigationPage(new WelcomePage())
            {
                BarBackgroundColor = (Color)Application.Current.Resources["ButtonBackgroundColor"],
                BarTextColor = (Color)Application.Current.Resources["ButtonTextColor"],
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            
            await splashViewModel.PickUpScreen();
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
