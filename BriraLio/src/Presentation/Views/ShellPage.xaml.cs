/*
 * Hosts the app's Shell and serves as the callback target of a ShellViewModel it creates, so the
 * view model's requests run the navigation and menu methods here. Each Show method pushes a page,
 * closes the flyout and shares one busy flag. The web view method first gets a token from the view
 * model to build its URL.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using BriraLio.Domain.Services;
using BriraLio.Presentation.ViewModels;
using BriraLio.Presentation.ViewModels.Base;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views
{
	public partial class ShellPage : Shell, ShellViewModel.IShellCallback, IBaseCallback
	{
		private readonly ShellViewModel viewModel;
		/// <summary>
		/// Set while a navigation is awaited; the finally blocks clear it even when a push throws,
		/// so later taps are not blocked.
		/// </summary>
		private bool _isBusy;

		public ShellPage()
		{
            InitializeComponent();

			// The view model receives this page as its callback, so it must exist before any
			// callback can run.
			BindingContext = viewModel = new ShellViewModel(this);
		}

		~ShellPage()
		{
		}

		public void RemoveMyAccountFromMenu()
		{
			if (Shell.Current != null && Shell.Current.Items != null)
			{
				// Only the first item whose title equals the menu item's text is removed; with no
				// match, nothing changes.
				var shellItem = Shell.Current.Items.FirstOrDefault(item => MyAccountMenuItem.Text.Equals(item.Title));
				if (shellItem != null)
				{
					Shell.Current.Items.Remove(shellItem);
					OnPropertyChanged(nameof(Shell.Current.Items));
				}
			}
		}

        [Obsolete]
        public async void ShowCardsUsageHistoryPage()
		{
            // A second tap during an awaited push returns here without pushing a duplicate page.
            if (_isBusy)
				return;

			_isBusy = true;
			try
			{
				await Navigation.PushAsync(new CardUsageHistoryPage());

				Shell.Current.FlyoutIsPresented = false;
			}
			finally
			{
				_isBusy = false;
			}
		}


        [Obsolete]
        public async void ShowCardsListPage()
		{
            if (_isBusy)
				return;

			_isBusy = true;
			try
			{
				await Navigation.PushAsync(new CardsListPage());

				Shell.Current.FlyoutIsPresented = false;
			}
			finally
			{
				_isBusy = false;
			}
		}

        [Obsolete]
        public async void ShowMyPageInWebView()
		{
            if (_isBusy)
				return;

			_isBusy = true;
			try
			{
				var token = await viewModel.GetToken();
				// A token "abc" gives "...?logon=1&token=abc"; an empty token leaves only
				// "logon=1".
				var url = "https://portal.example/?logon=1" + (token != "" ? "&token="+token : "");

				// Android and UWP open it modally inside a NavigationPage whose bar colours are
				// cast from app resources; other platforms push it onto the stack.
				if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.UWP)
				{
					await Navigation.PushModalAsync(new NavigationPage(new WebViewPage(url, MyAccountMenuItem.Text, null))
					{
						BarBackgroundColor = (Color)Application.Current.Resources["ButtonBackgroundColor"],
						BarTextColor =(Color) Application.Current.Resources["ButtonTextColor"]
					});
				}
				else
				{
					await Navigation.PushAsync(new WebViewPage(url, MyAccountMenuItem.Text, null));
				}

				Shell.Current.FlyoutIsPresented = false;
			}
			finally
			{
				_isBusy = false;
			}
        }

		#region Navigation actions

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

        protected override void OnDisappearing()
        {
        }

        #endregion

        private void Button_OnClicked(object sender, EventArgs e)
        {
        }
    }
}
