/*
 * Shows the registration success page, binds it to a view model that receives the page as its
 * callback, and on a button click swaps the app's root page for the shell.
 */
using BriraLio.Presentation.ViewModels.Registration;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Registration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationSuccessPage : ContentPage,
        RegistrationSuccessViewModel.IRegistrationSuccessCallback
    {
        private readonly RegistrationSuccessViewModel viewModel;

        public RegistrationSuccessPage()
        {
            InitializeComponent();

            // The page passes itself as the view model's callback.
            BindingContext = viewModel = new RegistrationSuccessViewModel(this);
        }

        private void Button_Clicked(object sender, System.EventArgs e)
        {
            // Replacing MainPage instead of pushing a page drops this page, so the user cannot
            // navigate back to it.
            Application.Current.MainPage = new ShellPage();
        }
    }
}
