/*
 * Shows a page of person groups, optionally filtered by a group type id, and binds it to a view
 * model that receives this page as its callback and dialog host. The view model is re-initialised
 * each time the page appears. A custom back button asks the view model whether anything changed
 * and only leaves after confirmation. The send button is guarded against repeated taps, and the
 * page reports its integer width to the view model to size the first grid column.
 */
using BriraLio.Presentation.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using BriraLio.Presentation.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonGroupsPage : ContentPage, PersonGroupsViewModel.IPersonGroupsCallback, IBaseCallback, IDialogable
    {
        private readonly PersonGroupsViewModel viewModel;
        private int? personGroupTypeId = null;
        /// <summary>
        /// Set while a send is awaited so extra taps are ignored until it finishes.
        /// </summary>
        private bool userTapped = false;

        public PersonGroupsPage(int? personGroupTypeId)
        {
            Title = "Grupy";

            this.personGroupTypeId = personGroupTypeId;

            InitializeComponent();

            // The page itself is passed as the callback, since it implements the view model's
            // callback interfaces.
            BindingContext = viewModel = new PersonGroupsViewModel(this, this.personGroupTypeId);

            Shell.SetBackButtonBehavior(this, new BackButtonBehavior()
            {
                Command = new Xamarin.Forms.Command(async () =>
                {
                    // Without changes the page pops at once; with changes it pops only if the user
                    // picks the accept button, for which DisplayAlert returns true.
                    if (await viewModel.PersonGroupsChanged())
                    {
                        bool goBack = await this.DisplayAlert("Pytanie", "Zmiany nie zostały zapisane!\r\nCzy na pewno wyjść?", "Tak", "Nie");
                        if (goBack)
                        {
                            await Shell.Current.Navigation.PopAsync();
                        }
                    }
                    else
                    {
                        await Shell.Current.Navigation.PopAsync();
                    }
                })
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not only the first, so returning to the page reloads its
            // state.
            viewModel.Init();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private async void SendPersonGroupsMemberImageButton_Clicked(object sender, EventArgs e)
        {
            if (userTapped)
                return;

            userTapped = true;

            try
            {
                await viewModel.SendPersonGroupsMemberImageButton();
            }
            finally
            {
                // Reset in finally so the button works again even if the send throws.
                userTapped = false;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Width is truncated before comparing, so 411.4 and 411.9 both give 411 and the column
            // is not reset again.
            if (viewModel.ScreenWidthDPI != (int)width)
            {
                viewModel.ScreenWidthDPI = (int)width;

                // Makes the first column as wide as the whole page.
                grGridMain.ColumnDefinitions.First().Width = viewModel.ScreenWidthDPI;
            }
        }

        /// <summary>
        /// Explicit implementations route IDialogable calls to the page's own alert methods.
        /// </summary>
        Task IDialogable.DisplayAlert(string title, string message, string cancel) => base.DisplayAlert(title, message, cancel);
        Task<bool> IDialogable.DisplayAlert(string title, string message, string accept, string cancel) => base.DisplayAlert(title, message, accept, cancel);

    }
}
