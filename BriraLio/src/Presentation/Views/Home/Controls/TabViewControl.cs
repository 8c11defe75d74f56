/*
 * Draws a header row and one body from TabItems and SelectedTabIndex, rebuilding both from scratch
 * whenever any of its bindable properties changes. Taps on headers go through SetPosition, which
 * checks the index and lets PositionChanging handlers veto the change before the index moves.
 * Setting SelectedTabIndex directly skips those checks and both events.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Home.Controls
{
    /// <summary>
    /// A row of tab headers, the selected one underlined, over the selected tab's content. A tap
    /// on a header raises PositionChanging, which may cancel, then PositionChanged.
    /// </summary>
    public class TabViewControl : ContentView
    {
        /// <summary>
        /// Each property's change callback calls Rebuild, so setting several properties in a row
        /// rebuilds once per change. Only replacing the list triggers a rebuild; adding to the
        /// existing list does not.
        /// </summary>
        public static readonly BindableProperty TabItemsProperty = BindableProperty.Create(nameof(TabItems), typeof(IList<TabItem>), typeof(TabViewControl), null, propertyChanged: (b, o, n) => ((TabViewControl)b).Rebuild());
        public static readonly BindableProperty SelectedTabIndexProperty = BindableProperty.Create(nameof(SelectedTabIndex), typeof(int), typeof(TabViewControl), 0, propertyChanged: (b, o, n) => ((TabViewControl)b).Rebuild());
        public static readonly BindableProperty HeaderSelectionUnderlineColorProperty = BindableProperty.Create(nameof(HeaderSelectionUnderlineColor), typeof(Color), typeof(TabViewControl), Color.Black, propertyChanged: (b, o, n) => ((TabViewControl)b).Rebuild());
        public static readonly BindableProperty HeaderTabTextFontSizeProperty = BindableProperty.Create(nameof(HeaderTabTextFontSize), typeof(double), typeof(TabViewControl), 14.0, propertyChanged: (b, o, n) => ((TabViewControl)b).Rebuild());
        public static readonly BindableProperty HeaderTabTextColorProperty = BindableProperty.Create(nameof(HeaderTabTextColor), typeof(Color), typeof(TabViewControl), Color.Black, propertyChanged: (b, o, n) => ((TabViewControl)b).Rebuild());
        public static readonly BindableProperty BodyBackgroundColorProperty = BindableProperty.Create(nameof(BodyBackgroundColor), typeof(Color), typeof(TabViewControl), Color.Transparent, propertyChanged: (b, o, n) => ((TabViewControl)b).Rebuild());

        public event PositionChangingEventHandler PositionChanging;
        public event PositionChangedEventHandler PositionChanged;

        public IList<TabItem> TabItems
        {
            get => (IList<TabItem>)GetValue(TabItemsProperty);
            set => SetValue(TabItemsProperty, value);
        }

        public int SelectedTabIndex
        {
            get => (int)GetValue(SelectedTabIndexProperty);
            set => SetValue(SelectedTabIndexProperty, value);
        }

        public Color HeaderSelectionUnderlineColor
        {
            get => (Color)GetValue(HeaderSelectionUnderlineColorProperty);
            set => SetValue(HeaderSelectionUnderlineColorProperty, value);
        }

        public double HeaderTabTextFontSize
        {
            get => (double)GetValue(HeaderTabTextFontSizeProperty);
            set => SetValue(HeaderTabTextFontSizeProperty, value);
        }

        public Color HeaderTabTextColor
        {
            get => (Color)GetValue(HeaderTabTextColorProperty);
            set => SetValue(HeaderTabTextColorProperty, value);
        }

        public Color BodyBackgroundColor
        {
            get => (Color)GetValue(BodyBackgroundColorProperty);
            set => SetValue(BodyBackgroundColorProperty, value);
        }

        /// <summary>
        /// Selects the tab at position unless a PositionChanging handler cancels.
        /// </summary>
        public void SetPosition(int position)
        {
            var oldPosition = SelectedTabIndex;
            // A request outside 0..Count-1, for the tab already shown, or with no items is dropped
            // without any event. For example, with three tabs and tab 0 selected, SetPosition(3)
            // and SetPosition(0) both return here.
            if (TabItems == null || position == oldPosition || position < 0 || position >= TabItems.Count)
                return;

            var changing = new PositionChangingEventArgs { NewPosition = position, OldPosition = oldPosition };
            // All handlers share one args object. If Canceled is set once they have all run, the
            // change stops and SelectedTabIndex keeps its old value.
            PositionChanging?.Invoke(this, changing);
            if (changing.Canceled)
                return;

            // Setting the index runs Rebuild before PositionChanged is raised, so handlers already
            // see the new tab on screen.
            SelectedTabIndex = position;
            PositionChanged?.Invoke(this, new PositionChangedEventArgs { NewPosition = position, OldPosition = oldPosition });
        }

        private void Rebuild()
        {
            // Works on a copy of the list, or on an empty one when TabItems is null, so a null
            // list draws an empty header and body.
            var tabItems = TabItems?.ToList() ?? new List<TabItem>();
            var header = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            for (int position = 0; position < tabItems.Count; position++)
            {
                // The for loop has one position variable for all its iterations. Without this copy
                // every tap command would see its final value, the item count, and SetPosition
                // would drop it.
                var tabPosition = position;
                var tab = new StackLayout { Spacing = 2 };
                tab.Children.Add(new Label { Text = tabItems[position].HeaderText, FontSize = HeaderTabTextFontSize, TextColor = HeaderTabTextColor, HorizontalTextAlignment = TextAlignment.Center });
                tab.Children.Add(new BoxView { HeightRequest = 2, Color = HeaderSelectionUnderlineColor, IsVisible = position == SelectedTabIndex });
                tab.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SetPosition(tabPosition)) });
                // Star width gives every header an equal share of the row.
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                header.Children.Add(tab, position, 0);
            }

            var body = new ContentView { BackgroundColor = BodyBackgroundColor, VerticalOptions = LayoutOptions.FillAndExpand };
            // An index out of range, which is possible when SelectedTabIndex is set directly,
            // leaves the body empty.
            if (SelectedTabIndex >= 0 && SelectedTabIndex < tabItems.Count)
                body.Content = tabItems[SelectedTabIndex].Content;

            Content = new StackLayout { Spacing = 0, Children = { header, body } };
        }
    }
}
