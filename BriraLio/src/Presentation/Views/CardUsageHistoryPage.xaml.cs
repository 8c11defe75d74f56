/*
 * Builds a Xamarin.Forms page that creates its view model with itself as the callback, binds to
 * it, and calls the view model's Init whenever the page appears.
 */
using BriraLio.Presentation.ViewModels;
using BriraLio.Presentation.ViewModels.Base;
using System;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views
{
    public partial class CardUsageHistoryPage : ContentPage, CardUsageHistoryViewModel.ICardUsageHistoryCallback
    {
        private readonly CardUsageHistoryViewModel viewModel;

        [Obsolete]
        public CardUsageHistoryPage()
        {
            InitializeComponent();

            // One instance serves as both the field and the binding context, so XAML bindings and
            // code see the same view model.
            this.BindingContext = viewModel = new CardUsageHistoryViewModel(this);
        }

        #region XAML Callbacks
        private void CardUsagesList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }
        #endregion

        #region Override Base Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Init runs after the base handler on every appearance, not just the first.
            viewModel.Init();
        }
        #endregion
    }
}
