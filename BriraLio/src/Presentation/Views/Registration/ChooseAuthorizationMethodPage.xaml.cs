/*
 * Lets the user pick a way to register a card: by NFC or by filling in a form. The page builds its
 * view model with itself as the callback, so the view model can call back into it to open the NFC
 * screen or show alerts. A tap on the NFC icon goes to the view model, while a tap on the form
 * icon opens the manual registration page directly.
 */
namespace BriraLio.Presentation.Views.Registration
{
    using System;
    using System.Threading.Tasks;

    using BriraLio.Presentation.ViewModels;
    using BriraLio.Presentation.ViewModels.Base;
    using BriraLio.Presentation.ViewModels.Registration;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Represents page which allows to select authorization method. All possible options represented by tappable icons, 
    /// when tapped - will go next
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseAuthorizationMethodPage : ContentPage, ChooseAuthorizationMethodViewModel.IChooseAuthorizationMethodCallback, IBaseCallback, IDialogable
    {
        private readonly ChooseAuthorizationMethodViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChooseAuthorizationMethodPage"/> class.
        /// </summary>
        public ChooseAuthorizationMethodPage()
        {
            InitializeComponent();
            // One instance serves as both binding context and field, so XAML bindings and the tap
            // handlers act on the same view model.
            this.BindingContext = this.viewModel = new ChooseAuthorizationMethodViewModel(this);
        }

        private async void OnLoginByNFCClick(object sender, EventArgs args)
        {
            // The view model handles the tap and can call ShowNFCScreen back on this page.
            await this.viewModel.OnNFCClicked();
        }

        private async void OnLoginByFormClick(object sender, EventArgs args)
        {
            // On UWP the form is pushed modally; every other platform pushes it onto the
            // navigation stack.
            if (Device.RuntimePlatform == Device.UWP)
            {
                await this.Navigation.PushModalAsync(new ManualCardRegistrationPage(true));
            }
            else
            {
                await this.Navigation.PushAsync(new ManualCardRegistrationPage(true));
            }
        }

        /// <inheritdoc/>
        public async Task ShowNFCScreen()
        {
            // The NFC page is always pushed onto the stack, never shown modally.
            await this.Navigation.PushAsync(new NFCPage());
        }

        /// <summary>
        /// Explicit implementations forward to ContentPage alerts, so the view model can show
        /// dialogs through the interface alone.
        /// </summary>
        Task IDialogable.DisplayAlert(string title, string message, string cancel) => base.DisplayAlert(title, message, cancel);

        /// <summary>
        /// Resolves to true when the user taps the accept button.
        /// </summary>
        Task<bool> IDialogable.DisplayAlert(string title, string message, string accept, string cancel) => base.DisplayAlert(title, message, accept, cancel);
    }
}
