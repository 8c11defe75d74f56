/*
 * Combines a label and a date-picker entry into one view that reports a field name and the
 * picker's value. Setting either bindable property clears Container and re-adds the label, then
 * the picker. The constructor puts the XAML-built BaseLabel and BaseDatePickerEntry into those
 * properties, and FieldValue reads through to whichever picker is current.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabeledDatePickerEntry : ContentView, IFieldEntry
    {
        private static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label),
                typeof(Label),
                typeof(LabeledDatePickerEntry),
                new Label
                {
                    MaxLines = 1
                },
                BindingMode.OneWay,
                propertyChanged: LabelPropertyChange);

        static void LabelPropertyChange(BindableObject bindable, object oldValue, object newValue)
        {
            // Reference comparison, so assigning the same instance again skips the rebuild.
            if (oldValue == newValue) return;
            Recreate((LabeledDatePickerEntry)bindable);
        }

        private static readonly BindableProperty DatePickerEntryProperty =
            BindableProperty.Create(nameof(DatePickerEntry),
                typeof(DatePickerEntry),
                typeof(LabeledDatePickerEntry),
                new DatePickerEntry(),
                BindingMode.OneWay,
                propertyChanged: DatePickerEntryPropertyChange);

        static void DatePickerEntryPropertyChange(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue == newValue) return;
            Recreate((LabeledDatePickerEntry)bindable);
        }

        private static void Recreate(LabeledDatePickerEntry labeledDatePickerEntry)
        {
            // Clearing first means a replaced label or picker is dropped rather than left beside
            // its successor.
            labeledDatePickerEntry.Container.Children.Clear();
            labeledDatePickerEntry.Container.Children.Add(labeledDatePickerEntry.Label);
            labeledDatePickerEntry.Container.Children.Add(labeledDatePickerEntry.DatePickerEntry);
        }

        public Label Label
        {
            get => (Label)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public DatePickerEntry DatePickerEntry
        {
            get => (DatePickerEntry)GetValue(DatePickerEntryProperty);
            set => SetValue(DatePickerEntryProperty, value);
        }

        public string FieldName { get; set; }

        /// <summary>
        /// Read on each access, so swapping DatePickerEntry changes the reported value without
        /// further wiring.
        /// </summary>
        public object FieldValue => DatePickerEntry.FieldValue;

        public LabeledDatePickerEntry()
        {
            // Must run first, since Recreate needs Container and the Base controls it creates.
            InitializeComponent();
            // This rebuild briefly shows the default picker until the next line replaces it.
            Label = BaseLabel;
            DatePickerEntry = BaseDatePickerEntry;
        }
    }
}
