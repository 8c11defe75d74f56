/*
 * Builds the card registration form and hands user actions to CardRegistrationViewModel, which is
 * created with this page as its callback and the mifare number. CreateAndInitFieldEntries turns a
 * list of LogonFieldNFC definitions into input controls. Each control is appended to the page's
 * Container and returned in input order. ShowMainPage swaps the application's root page for
 * ShellPage, and the proceed button forwards to the view model's OnLogin.
 */
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Data.Database.Local.Enums;
using BriraLio.Presentation.ViewModels.Base;
using BriraLio.Presentation.ViewModels.Registration;
using BriraLio.Presentation.Views.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Registration
{
    public partial class CardRegistrationPage : ContentPage, CardRegistrationViewModel.ICardRegistrationCallback, IBaseCallback, IDialogable
    {
        /// <summary>
        /// Kept so the button handler reaches the same instance that serves as the binding context.
        /// </summary>
        private readonly CardRegistrationViewModel viewModel;

        public CardRegistrationPage(string mifareNumber)
        {
            InitializeComponent();
            // One instance is both bound and stored, so bindings and OnLogin act on the same
            // state.
            BindingContext = viewModel = new CardRegistrationViewModel(this, mifareNumber);
        }

        public List<IFieldEntry> CreateAndInitFieldEntries(List<LogonFieldNFC> logonFieldNFCs, string mifareNumber)
        {
            // Capacity matches the definitions, but the list can end up shorter because
            // unrecognised names give null and are skipped. Controls are appended without clearing
            // Container, so each call adds another set.
            List<IFieldEntry> fieldEntries = new List<IFieldEntry>(logonFieldNFCs.Count);

            foreach (var logonFieldNFC in logonFieldNFCs)
            {
                var fieldEntry = CreateAndInitFieldEntry(logonFieldNFC, mifareNumber, Container);
                if (fieldEntry != null)
                {
                    fieldEntries.Add(fieldEntry);
                }
            }

            return fieldEntries;
        }

        public async Task ShowMainPage()
        {
            // Contains no await, so it finishes synchronously. Replacing MainPage drops this
            // registration page entirely rather than pushing onto a stack.
            Application.Current.MainPage = new ShellPage();
        }

        private IFieldEntry CreateAndInitFieldEntry(LogonFieldNFC logonFieldNFC, string mifareNumber, StackLayout container)
        {
            // Set container background color to white.
            container.BackgroundColor = Color.White;

            // FieldName stores the enum member's name, which lets each control be matched back to
            // its definition.
            switch (logonFieldNFC.Name)
            {
                case Names.FirstName:
                    var firstNameEntry = new LabeledEntry()
                    {
                        LabelText = "Imię",
                        FieldName = logonFieldNFC.Name.ToString()
                    };
                    container.Children.Add(firstNameEntry);
                    return firstNameEntry;
                case Names.LastName:
                    var lastNameEntry = new LabeledEntry()
                    {
                        LabelText = "Nazwisko",
                        FieldName = logonFieldNFC.Name.ToString()
                    };
                    container.Children.Add(lastNameEntry);
                    return lastNameEntry;
                case Names.Pesel:
                    var peselEntry = new LabeledCharByCharEntry();
                    peselEntry.Label.Text = "Pesel";
                    peselEntry.Label.TextColor = Color.Black;
                    // Sets the number of single-character cells and restricts input to a numeric
                    // keyboard.
                    peselEntry.CharByCharEntry.Count = 11;
                    peselEntry.CharByCharEntry.Keyboard = Keyboard.Numeric;
                    peselEntry.FieldName = logonFieldNFC.Name.ToString();
                    container.Children.Add(peselEntry);
                    return peselEntry;
                case Names.DateOfBirth:
                    var dateOfBirthEntry = new LabeledDatePickerEntry();
                    // Defaults the picker to today's date minus 18 years.
                    dateOfBirthEntry.DatePickerEntry.Date = DateTime.Now.AddYears(-18);
                    dateOfBirthEntry.DatePickerEntry.Format = "yyyy-MM-dd";
                    dateOfBirthEntry.DatePickerEntry.MinimumDate = DateTime.Parse("1900-01-01");
                    // The maximum is the first day of the current month. PadLeft turns month 3
                    // into "03", giving a year-03-01 string that Parse reads as a date. This
                    // maximum stays after the default date above.
                    dateOfBirthEntry.DatePickerEntry.MaximumDate = DateTime.Parse(String.Format("{0}-{1}-01", DateTime.Now.Year, DateTime.Now.Month.ToString().PadLeft(2, '0')));
                    dateOfBirthEntry.Label.Text = "Data urodzenia";
                    dateOfBirthEntry.FieldName = logonFieldNFC.Name.ToString();

                    container.Children.Add(dateOfBirthEntry);
                    return dateOfBirthEntry;

                case Names.CardNumber:
                    var cardNumberEntry = new LabeledEntry()
                    {
                        LabelText = "Numer karty",
                        FieldName = logonFieldNFC.Name.ToString()
                    };
                    container.Children.Add(cardNumberEntry);
                    return cardNumberEntry;
                case Names.MifareNumber:
                    var mifareNumberEntry = new LabeledEntry()
                    {
                        LabelText = "Numer mifare",
                        FieldName = logonFieldNFC.Name.ToString()
                    };
                    // Prefilled with the number passed to the constructor and disabled, so the
                    // user cannot change it.
                    mifareNumberEntry.Text = mifareNumber;
                    mifareNumberEntry.IsEnabled = false;
                    container.Children.Add(mifareNumberEntry);
                    return mifareNumberEntry;
                case Names.BarCode:
                    var barCodeEntry = new LabeledEntry()
                    {
                        LabelText = "Numer kodu kreskowego",
                        FieldName = logonFieldNFC.Name.ToString()
                    };
                    container.Children.Add(barCodeEntry);
                    return barCodeEntry;
                default:
                    break;
            }

            // Reached for any name without a case. The null is filtered out by
            // CreateAndInitFieldEntries.
            return null;
        }

        private void ProceedButton_Clicked(object sender, EventArgs e)
        {
            // Field values are gathered and submitted by the view model, not by this page.
            viewModel.OnLogin();
        }
    }
}
