/*
 * Shows a Label and a CharByCharEntry together in Container, in that order. Both are bindable
 * properties, and replacing either one clears Container and re-adds the current label and entry.
 * The constructor swaps the registered defaults for the XAML-defined BaseLabel and
 * BaseCharByCharEntry, and the field value is the inner entry's joined text.
 */
using BriraLio.Presentation.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabeledCharByCharEntry : ContentView, IFieldEntry
    {
        private static readonly BindableProperty LabelProperty = BindableProperty.Create("Label", typeof(Label),
            typeof(LabeledCharByCharEntry), new Label() { MaxLines = 1 }, BindingMode.TwoWay, propertyChanged: LabelPropertyChange);

        private static readonly BindableProperty CharByCharEntryProperty = BindableProperty.Create("CharByCharEntry", typeof(CharByCharEntry),
            typeof(LabeledCharByCharEntry), new CharByCharEntry(), BindingMode.TwoWay, propertyChanged: CharByCharEntryPropertyChange);

        private static void LabelPropertyChange(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue == newValue)
                return;
            Recreate((LabeledCharByCharEntry)bindable);
        }

        private static void CharByCharEntryPropertyChange(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue == newValue)
                return;
            Recreate((LabeledCharByCharEntry)bindable);
        }

        /// <summary>
        /// Clearing first and then re-adding both keeps the label ahead of the entry and stops
        /// either from being added twice.
        /// </summary>
        private static void Recreate(LabeledCharByCharEntry labeledCharByCharEntry)
        {
            labeledCharByCharEntry.Container.Children.Clear();
            labeledCharByCharEntry.Container.Children.Add(labeledCharByCharEntry.Label);
            labeledCharByCharEntry.Container.Children.Add(labeledCharByCharEntry.CharByCharEntry);
        }

        public Label Label
        {
            get
            {
                return (Label)GetValue(LabelProperty);
            }
            set
            {
                SetValue(LabelProperty, value);
            }
        }

        public CharByCharEntry CharByCharEntry
        {
            get
            {
                return (CharByCharEntry)GetValue(CharByCharEntryProperty);
            }
            set
            {
                SetValue(CharByCharEntryProperty, value);
            }
        }

        public string FieldName { get; set; }
        /// <summary>
        /// FieldName here is separate from the inner entry's FieldName; only the value is
        /// forwarded.
        /// </summary>
        public object FieldValue { get => CharByCharEntry.FieldValue; }

        public LabeledCharByCharEntry()
        {
            InitializeComponent();
            // Each assignment runs Recreate; after this first one, Container briefly holds
            // BaseLabel with the registered default CharByCharEntry until the next line replaces
            // it.
            Label = BaseLabel;
            CharByCharEntry = BaseCharByCharEntry;
        }
    }
}
