/*
 * A reusable view with a one-line label over a text entry. It exposes its text as the value of a
 * named form field.
 */
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Common
{
    /// <summary>
    /// A label over a one-line entry; the entered text is the field's value.
    /// </summary>
    public class LabeledEntry : ContentView, IFieldEntry
    {
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(LabeledEntry), null);
        /// <summary>
        /// Two-way by default, so a bound source sees typed text.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(LabeledEntry), null, BindingMode.TwoWay);

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string FieldName { get; set; }
        /// <summary>
        /// Read-only: the field's value is always the current Text.
        /// </summary>
        public object FieldValue { get => Text; }

        public LabeledEntry()
        {
            var label = new Label { MaxLines = 1, TextColor = Color.Black };
            // Binds to this view's own properties, not to the BindingContext.
            label.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));
            var entry = new Entry();
            // Two-way, so typing updates Text, and setting Text updates the entry.
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            Content = new StackLayout { Children = { label, entry } };
        }
    }
}
