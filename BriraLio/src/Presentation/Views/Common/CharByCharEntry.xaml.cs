/*
 * Builds a row of one-character BorderedEntry boxes inside Container and treats them as a single
 * text field. Count sets how many boxes exist: changing it discards every box and builds new ones,
 * linking each box to the next so that an accepted keystroke moves focus forward. Keyboard is
 * pushed to the existing boxes without rebuilding them. Text joins the boxes' characters on read
 * and spreads a string over them on write, while each box's CharEntryBehaviour checks typed
 * characters against Verifier.
 */
using BriraLio.Presentation.Views.Base;
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CharByCharEntry : ContentView, IFieldEntry
    {
        private static readonly BindableProperty CountProperty = BindableProperty.Create("Count", typeof(int),
            typeof(CharByCharEntry), 1, BindingMode.TwoWay,
            validateValue: IsCountValidValue,
            propertyChanged: CountPropertyChange);

        private static readonly BindableProperty KeyboardProperty = BindableProperty.Create("Keyboard", typeof(Keyboard),
            typeof(CharByCharEntry), Keyboard.Text, BindingMode.TwoWay,
            propertyChanged: KeyboardPropertyChange);

        private static void CountPropertyChange(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue == newValue)
                return;
            CharByCharEntry Control = (CharByCharEntry)bindable;
            // A full rebuild is needed because boxes are chained to each other as they are
            // created; any characters already typed are lost with the old boxes.
            Control.RemoveEntries();
            Control.CreateEntries(Control.Keyboard, Control.Count);
        }

        /// <summary>
        /// Zero, negative or null counts are rejected before the change callback runs, so
        /// CreateEntries always gets at least one box.
        /// </summary>
        private static bool IsCountValidValue(BindableObject view, object value)
        {
            return value != null && (int)value > 0;
        }

        private static void KeyboardPropertyChange(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue == newValue)
                return;
            CharByCharEntry Control = (CharByCharEntry)bindable;
            // Only the keyboard changes here, so existing boxes and their text stay in place.
            Control.UpdateEntries(Control.Keyboard);
        }

        public int Count
        {
            get { return (int)GetValue(CountProperty); }
            set { SetValue(CountProperty, value); }
        }
        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        public string Text
        {
            get
            {
                // Boxes with no text add nothing, so with boxes "A", "" and "C" the result is
                // "AC", shorter than Count.
                StringBuilder result = new StringBuilder(Container.Children.Count);
                foreach (View view in Container.Children)
                {
                    if (view is BorderedEntry)
                    {
                        result.Append(((BorderedEntry)view).Text);
                    }
                }
                return result.ToString();
            }
            set
            {
                // A null value leaves every box unchanged.
                if (value == null)
                    return;
                int index = 0;
                foreach (View view in Container.Children)
                {
                    if (view is BorderedEntry)
                    {
                        // Characters go one per box from the first. With three boxes, "12345"
                        // gives "1", "2", "3" and the rest is dropped, while "1" sets only the
                        // first box and the others keep their old text.
                        if (index < value.Length)
                        {
                            ((BorderedEntry)view).Text = value.Substring(index, 1);
                            index++;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }

        public string FieldName { get; set; }
        public object FieldValue { get => Text; }
        /// <summary>
        /// Each CharEntryBehaviour takes this value only when its box is built, so a later
        /// assignment reaches only boxes created by a later Count change.
        /// </summary>
        public IVerifier<BorderedEntry, string> Verifier { get; set; }

        public CharByCharEntry()
        {
            InitializeComponent();
            // Builds the first boxes from the property defaults, a text keyboard and one box,
            // before any values set by a caller arrive.
            CreateEntries(Keyboard, Count);
        }

        private void UpdateEntries(Keyboard keyboard)
        {
            foreach (View childView in Container.Children)
            {
                if (childView is BorderedEntry borderedEntry)
                {
                    borderedEntry.Keyboard = keyboard;
                }
            }
        }

        private void RemoveEntries()
        {
            Container.Children.Clear();
        }

        private void CreateEntries(Keyboard keyboard, int count)
        {
            // With count 3, box0 links to box1, box1 links to box2, and box2 keeps no next box, so
            // focus stops at the last one.
            BorderedEntry previousEntry = null;
            for (int i = 0; i < count; i++)
            {
                var entryToAdd = CreateEntry(keyboard);
                if (previousEntry != null)
                {
                    previousEntry.NextBorderedEntry = entryToAdd;
                }
                Container.Children.Add(entryToAdd);
                previousEntry = entryToAdd;
            }
        }

        private BorderedEntry CreateEntry(Keyboard keyboard)
        {
            return InitEntry(new BorderedEntry(), keyboard);
        }

        private BorderedEntry InitEntry(BorderedEntry entry, Keyboard keyboard)
        {
            // Keeps each box to one character, matching the one-character split done by Text's
            // setter.
            entry.MaxLength = 1;
            entry.HorizontalTextAlignment = TextAlignment.Center;
            entry.Keyboard = keyboard;
            if (Device.RuntimePlatform == Device.UWP)
                entry.WidthRequest = 40;
            else
                entry.WidthRequest = 30;
            entry.Margin = 5;
            // The behaviour receives Verifier as it stands at this moment.
            entry.Behaviors.Add(new CharEntryBehaviour(Verifier));
            entry.ReturnType = ReturnType.Next;
            entry.Focused += Entry_Focused;
            // White in the light theme, WhiteSmoke in the dark theme.
            entry.SetAppThemeColor(BackgroundColorProperty, Color.White, Color.WhiteSmoke);
            OnPropertyChanged("BackgroundColorProperty");
            entry.TextColor = Color.Black;
            return entry;
        }

        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            SelectTextInEntry((BorderedEntry)sender);
        }

        private void SelectTextInEntry(BorderedEntry borderedEntry)
        {
            if (borderedEntry != null)
            {
                if (borderedEntry.Text != null)
                {
                    // Selecting the whole current character lets the next keystroke replace it.
                    borderedEntry.CursorPosition = 0;
                    borderedEntry.SelectionLength = borderedEntry.Text.Length;
                }
            }
        }

        /// <summary>
        /// Attached to each box by InitEntry; it keeps the verifier given at construction and
        /// reacts to every text change of its box.
        /// </summary>
        class CharEntryBehaviour : Behavior<BorderedEntry>
        {
            private IVerifier<BorderedEntry, string> verifier;

            public CharEntryBehaviour(IVerifier<BorderedEntry, string> verifier)
            {
                this.verifier = verifier;
            }

            protected override void OnAttachedTo(BorderedEntry bindable)
            {
                base.OnAttachedTo(bindable);
                bindable.TextChanged += Bindable_TextChanged;
            }

            protected override void OnDetachingFrom(BorderedEntry bindable)
            {
                base.OnDetachingFrom(bindable);
                bindable.TextChanged -= Bindable_TextChanged;
            }

            private void Bindable_TextChanged(object sender, TextChangedEventArgs e)
            {
                var entry = (BorderedEntry)sender;

                // A deletion leaves focus where it is.
                if (e.NewTextValue.Length == 0) // action char removed
                {
                    // nothing to do
                }
                else if (verifier != null && !verifier.Verify(entry, e.NewTextValue)) // action not authorized
                {
                    // Clearing raises TextChanged again with empty text, which lands in the first
                    // branch, so there is no loop and focus stays on this box.
                    entry.Text = ""; // remove action character
                }
                else
                {
                    // Accepted characters, or any character when there is no verifier, move focus
                    // to the linked next box; the last box has none, so nothing happens.
                    entry.NextBorderedEntry?.Focus();
                }
            }
        }
    }
}
