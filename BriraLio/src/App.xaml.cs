/*
 * Sets up the application. The constructor points the repositories at the given database path,
 * runs initialization, shows a splash page inside a themed navigation page, and hooks the Firebase
 * push token and opened-notification events. On start it launches AppCenter on Android, registers
 * for push, and forwards received notifications to the platform push service. On start and on
 * resume it refreshes the user and the messages through use cases, then broadcasts a refresh
 * message. Two user settings live in device preferences, so they persist between launches.
 */
using System;
using BriraLio.Data;
using BriraLio.Configurations;
using BriraLio.Domain.Repositories;
using BriraLio.Domain.Services;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.Views;
using Plugin.FirebasePushNotification;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Distribute;
using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace BriraLio
{
    public partial class App : Application
    {

        /// <summary>
        /// Names used with MessagingCenter; UpdateUseCases sends the button refresh one after the
        /// message update finishes.
        /// </summary>
        public const string MESSAGE_NOTIFICATION_BUTTON_REFRESH_MESSAGE = "MESSAGE_NOTIFICATION_BUTTON_REFRESH_MESSAGE";
        public const string MESSAGE_NOTIFICATION_USER_CHANGED_MESSAGE = "MESSAGE_NOTIFICATION_USER_CHANGED_MESSAGE";
        public const string MESSAGE_NOTIFICATION_PUSH_OPENED = "MESSAGE_NOTIFICATION_PUSH_OPENED";

        public const string APPCENTER_SECRET = "android=<android-app-secret>;" +
                    "ios=<ios-app-secret>";

        public static int ScreenWidthDPI;
        public static int ScreenHeightDPI;
        public static int ScreenMinSizeDPI;

        // These are the user settings

        
        public static int MaxMessageAge
        {
            set
            {
                Preferences.Set("MaxMessageAge",value);
            }
            get
            {
                // Returns 0 until a value has been stored under this key.
                return Preferences.Get("MaxMessageAge",0);
            }
        }
        public static int RideRegisterDelay 
        {
            set
            {
                Preferences.Set("RideRegisterDelay",value);
            }
            get
            {
                // Same rule here: 0 when nothing has been stored yet.
                return Preferences.Get("RideRegisterDelay",0);
            }
        }
        public static bool HomePageIsLoaded = false;
        public static Xamarin.Forms.ContentPage HomePageLoaded;

        public App()
        {
        }

        /// <summary>
        /// These initializers run for both constructors, so the parameterless one also gets the two
        /// services even though it does nothing else.
        /// </summary>
        public IAppInfoService appInfoService = DependencyService.Get<IAppInfoService>();
        public IPushNotificationsService pushNotificationsService = DependencyService.Get<IPushNotificationsService>();

        public App(string databasePath)
        {
            appInfoService = DependencyService.Get<IAppInfoService>();
            pushNotificationsService = DependencyService.Get<IPushNotificationsService>();

            // Loads the application's XAML resources; this must come before MainPage is built,
            // because the bar colors are read from Application.Current.Resources and a missing key
            // would throw.
            InitializeComponent();

            // Done in the constructor, before OnStart or OnResume can call UpdateUseCases.
            RepositoryFactory.Init(databasePath, BuildConfig.IMAGE_CONFIGURATION_FILE_PATH);

            Initializer.Initialize(false, false);
            MainPage = new NavigationPage(new SplashPage())
            {
                BarBackgroundColor = (Color)Application.Current.Resources["ButtonBackgroundColor"],
                BarTextColor = (Color)Application.Current.Resources["ButtonTextColor"],
            };

            

            CrossFirebasePushNotification.Current.OnTokenRefresh += Current_OnTokenRefresh;
            CrossFirebasePushNotification.Current.OnNotificationOpened += Current_OnNotificationOpened;
        }

        

        protected override void OnStart()
        {
            // Handle when your app starts
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                // AppCenter is started only on Android, and the user ID comes from the app info
                // service so reports carry the app ID.
                AppCenter.Start(APPCENTER_SECRET, typeof(Analytics), typeof(Crashes), typeof(Distribute));
                AppCenter.SetUserId(appInfoService.GetAppID());
                Analytics.SetEnabledAsync(true);
                Crashes.SetEnabledAsync(true);
                Distribute.SetEnabledAsync(true);
                Console.WriteLine("AppCenter initialized");
            }


            CrossFirebasePushNotification.Current.RegisterForPushNotifications();

            // The constructor has subscribed this handler already; it is taken off first so that
            // it runs once per refresh.
            CrossFirebasePushNotification.Current.OnTokenRefresh -= Current_OnTokenRefresh;
            CrossFirebasePushNotification.Current.OnTokenRefresh += Current_OnTokenRefresh;
            // The handler looks up the push service when each notification arrives instead of
            // using the field.
            CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
            {
                DependencyService.Get<IPushNotificationsService>().PushNotify(p);
            };

            UpdateUseCases();
        }

        private void Current_OnTokenRefresh(object source, FirebasePushNotificationTokenEventArgs p)
        {
            Console.WriteLine("FPN TOKEN : " + p.Token);
        }

        private void Current_OnNotificationOpened(object source, FirebasePushNotificationResponseEventArgs e)
        {
            Console.WriteLine("FPN APP Notification Opened");
            DependencyService.Get<IPushNotificationsService>().OnMessageOpened(e);
        }


        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            UpdateUseCases();
        }

        /// <summary>
        /// Nothing outside awaits this async void method. The user update runs first and the
        /// message update starts only after it ends; each sits in its own try so a failure in one
        /// doesn't stop the other, and exceptions are dropped.
        /// </summary>
        async void UpdateUseCases()
        {
            try
            {
                var updateUserUseCase = new UseCaseFactory().UpdateUserUseCase(null);
                await updateUserUseCase.Use();
            }
            catch(Exception)
            {
            }

            try 
            {
                var updateMessagesUseCase = new UseCaseFactory().UpdateMessagesUseCase();
                // ContinueWith runs whether Use succeeded or faulted, so the refresh message is
                // sent either way and a fault in Use isn't rethrown into the catch.
                await updateMessagesUseCase.Use().ContinueWith(async t =>
                {
                    MessagingCenter.Send<App>(this, MESSAGE_NOTIFICATION_BUTTON_REFRESH_MESSAGE);    
                });
            }
            catch(Exception)
            {
            }
        }
    
    }
}
