/*
 * Runs a Xamarin.Forms page for recording bus rides. The page builds its view model, passes itself
 * in as the callback, and makes the view model its binding context. It calls Init each time the
 * page appears. A tap on a row or its button asks the user to confirm the line before the item
 * goes to the view model. Resizing makes the main grid's first column as wide as the page.
 */
using BriraLio.Presentation.ViewModels;
using BriraLio.Domain.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriraLio.Presentation.ViewModels.Base;

namespace BriraLio.Presentation.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BusRideRecordingPage : ContentPage, BusRideRecordingViewModel.IBusRideRecordingCallback, IBaseCallback, IDialogable
	{
		private readonly BusRideRecordingViewModel viewModel;
        /// <summary>
        /// Stops a second tap while the confirmation dialog is open; the finally block clears it
        /// even if sending throws.
        /// </summary>
        private bool userTapped = false;
        [Obsolete]
		public BusRideRecordingPage()
		{
			InitializeComponent();
			BindingContext = this.viewModel = new BusRideRecordingViewModel(this);
		}

        void BusRideRecording_ItemTapped(object sender, ItemTappedEventArgs e)
        {
         
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewModel.Init();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        async void SendBusRideRecordingButton_Clicked(object sender,EventArgs e)
        {
            var btn = (ImageButton)sender;
            var item = (BusRideRecordingItem)btn.CommandParameter;
            // A null collection makes the comparison false, so nothing is sent.
            if (viewModel.ActiveBusRideRecording?.Count() > 0)
            {
                await SendBusRideRecording(item);
            }
        }

        async void Item_TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            if (userTapped) return;
            userTapped = true;
            try
            {
                if (sender is StackLayout stackLayout)
                {
                    var item = (BusRideRecordingItem)stackLayout.BindingContext;
                    if (viewModel.ActiveBusRideRecording?.Count() > 0)
                    {
                        await SendBusRideRecording(item);
                    }
                }   
            }
            finally
            {
                userTapped = false;
            }           
        }

        public async Task SendBusRideRecording(BusRideRecordingItem item)
        {
            // Only the "Tak" button yields true.
            var answer = await DisplayAlert("Pytanie", $"Czy zarejestrować przejazd linią '{item.Number}'?", "Tak", "Nie");
            if (answer)
            {
                await viewModel.OnSendBusRideRecording(item);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The width is truncated, so 411.4 and 411.9 both give 411 and the grid is not touched
            // again.
            if (viewModel.ScreenWidthDPI == (int)width) return;
            viewModel.ScreenWidthDPI = (int)width;
            grGridMain.ColumnDefinitions.First().Width = viewModel.ScreenWidthDPI;
        }
    }
}
