/*
 * Builds the view's XAML, creates its view model with the view itself as the callback, and makes
 * that view model the binding context.
 */
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.ViewModels.Home;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CardAndCodesView : ContentView, CardAndCodesViewModel.ICardAndCodesCallback, IBaseCallback
    {
        #region
        private readonly CardAndCodesViewModel viewModel;
        #endregion


        #region -- Constructor --
        public CardAndCodesView()
        {
            InitializeComponent();

            // The view passes itself, which implements the callback interfaces, to the view model,
            // and keeps the same instance in a field so the view's code can reach it.
            BindingContext = viewModel = new CardAndCodesViewModel(this);



        }

        #endregion
    }
}
