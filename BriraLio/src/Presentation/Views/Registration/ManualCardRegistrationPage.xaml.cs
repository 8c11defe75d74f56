/*
 * Builds a registration form from a list of logon fields and passes the user's input on to the
 * view model. The page hands itself to the view model as its callback listener, so the view model
 * can ask it to create the input controls and to leave the form. Each recognised field becomes one
 * control that is appended to the XAML Container and also returned, so the view model keeps a
 * reference to every control it reads. The proceed button only forwards to the view model's
 * OnLogin.
 */
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Presentation.ViewModels.Registration;
using BriraLio.Presentation.Views.Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BriraLio.Data.Database.Local.Enums;

namespace BriraLio.Presentation.Views.Registration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualCardRegistrationPage : ContentPage
        , ManualCardRegistrationViewModel.IManualCardRegistrationCallback
    {
        /// <summary>
        /// Held both as the BindingContext and as the target for proceed-button taps.
        /// </summary>
        private readonly ManualCardRegistrationViewModel viewModel;

        public ManualCardRegistrationPage(bool showNavigationBar = true)
        {

            // Creates the XAML-named elements, including Container, which field creation writes
            // into, before the view model is constructed.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, showNavigationBar);
            // The same flag that shows the navigation bar is passed on as nfcSupportedByPhone, which
            // picks the page description.
            BindingContext = viewModel = new ManualCardRegistrationViewModel(
                callbackListener: this
                , nfcSupportedByPhone: showNavigationBar);
        }

        public List<IFieldEntry> CreateAndInitFieldEntries(List<LogonField> logonFields)
        {
            // Capacity matches the field count, but the list can end up shorter because
            // unrecognised names produce null and are skipped.
            List<IFieldEntry> fieldEntries = new List<IFieldEntry>(logonFields.Count);

            foreach (LogonField logonField in logonFields)
            {
                // Controls are appended to Container in list order, so the order of logonFields
                // sets the order on screen.
                IFieldEntry fieldEntry = CreateAndInitFieldEntry(logonField, Container);

                if (fieldEntry != null)
                {
                    fieldEntries.Add(fieldEntry);
                }
            }

            return fieldEntries;
        }

        public async Task ShowMainPage()
        {
            // On UWP the cards list is pushed modally over the current stack. Elsewhere the
            // application's root page is replaced with ShellPage, which leaves no back navigation
            // to this form.
            if (Device.RuntimePlatform == Device.UWP)
            {
                await Navigation.PushModalAsync(new CardsListPage());
            }
            else
            {
                Application.Current.MainPage = new ShellPage();
            }
        }

        private IFieldEntry CreateAndInitFieldEntry(LogonField logonField, StackLayout container)
        {
            // Runs on every call, even for a field name that matches no case.
            container.BackgroundColor = Color.White;

            // Each recognised name creates a new control, adds it to the container and returns it.
            // FieldName holds the enum member's name as text, for example Names.CardNumber gives
            // "CardNumber".
            switch (logonField.Name)
            {
                case Names.FirstName:
                    {
                        LabeledEntry labeledEntry = new LabeledEntry()
                        {
                            LabelText = "Imię",
                            FieldName = logonField.Name.ToString()
                        };

                        container.Children.Add(labeledEntry);

                        return labeledEntry;
                    }

                case Names.LastName:
                    {
                        LabeledEntry labeledEntry = new LabeledEntry()
                        {
                            LabelText = "Nazwisko",
                            FieldName = logonField.Name.ToString()
                        };
                        container.Children.Add(labeledEntry);

                        return labeledEntry;
                    }

                case Names.Pesel:
                    {
                        LabeledCharByCharEntry labeledEntry = new LabeledCharByCharEntry();
                        labeledEntry.Label.Text = "Pesel";
                        labeledEntry.Label.TextColor = Color.Black;

                        // Eleven single-character cells with a numeric keyboard.
                        labeledEntry.CharByCharEntry.Count = 11;
                        labeledEntry.CharByCharEntry.Keyboard = Keyboard.Numeric;
                        labeledEntry.FieldName = logonField.Name.ToString();
                        container.Children.Add(labeledEntry);

                        return labeledEntry;
                    }

                case Names.DateOfBirth:
                    {
                        LabeledDatePickerEntry labeledEntry = new LabeledDatePickerEntry();
                        // The date starts 18 years before the current date.
                        labeledEntry.DatePickerEntry.Date = System.DateTime.Now.AddYears(-18);

                        labeledEntry.DatePickerEntry.Format = "yyyy-MM-dd";
                        labeledEntry.DatePickerEntry.MinimumDate = System.DateTime.Parse("1900-01-01");
                        // The upper bound is the first day of the current month. PadLeft turns
                        // month 3 into "03", so the parsed text takes the form year-03-01,
                        // matching the yyyy-MM-dd display format.
                        labeledEntry.DatePickerEntry.MaximumDate = System.DateTime.Parse($"{System.DateTime.Now.Year}-{System.DateTime.Now.Month.ToString().PadLeft(2, '0')}-01");
                        labeledEntry.Label.Text = "Data urodzenia";
                        labeledEntry.FieldName = logonField.Name.ToString();
                        container.Children.Add(labeledEntry);

                        return labeledEntry;
                    }

                case Names.CardNumber:
                    {
                        LabeledEntry labeledEntry = new LabeledEntry()
                        {
                            LabelText = "Numer karty",
                            FieldName = logonField.Name.ToString()
                        };

                        container.Children.Add(labeledEntry);

                        return labeledEntry;
                    }

                case Names.MifareNumber:
                    {
                        LabeledEntry labeledEntry = new LabeledEntry()
                        {
                            LabelText = "Numer mifare",
                            FieldName = logonField.Name.ToString()
                        };

                        container.Children.Add(labeledEntry);

                        return labeledEntry;
                    }

                case Names.BarCode:
                    {
                        LabeledEntry labeledEntry = new LabeledEntry()
                        {
                            LabelText = "Numer kodu kreskowego",
                            FieldName = logonField.Name.ToString()
                        };

                        container.Children.Add(labeledEntry);

                        return labeledEntry;
                    }

            }

            // Any name without a case returns null, and CreateAndInitFieldEntries drops it.
            return null;
        }

        private void ProceedButton_Clicked(object sender, System.EventArgs e)
        {
            // All login handling is left to the view model.
            viewModel.OnLogin();
        }
    }
}
