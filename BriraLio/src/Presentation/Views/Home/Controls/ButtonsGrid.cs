/*
 * Lays out one view per item in a grid of MaxColumns equal-width columns and as many equal-height
 * rows as needed, filling each row left to right. Setting ItemsSource calls Build through the
 * property-changed callback, and Build clears and rebuilds every row, column and child. Each child
 * is made from ItemTemplate with its item as binding context. Changing ItemTemplate or MaxColumns
 * does not rebuild, so they need to be set before ItemsSource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Home.Controls
{
    internal class ButtonsGrid : Grid
    {
        public void Build(IEnumerable<object> items)
        {
            Children.Clear();
            RowDefinitions?.Clear();
            ColumnDefinitions?.Clear();

            // Copies the items into a list once, so they are read only once and can be reached by
            // index.
            var list = items.ToList();

            for (var i = 0; i < MaxColumns; i++)
                ColumnDefinitions?.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Rounds up so a partly filled last row still gets a row, e.g. 7 items with 3 columns
            // gives ceil(2.33) = 3 rows.
            var maxRows = Math.Ceiling((list.Count()) / (float)MaxColumns);

            for (int i = 0; i < maxRows; i++)
                RowDefinitions?.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            for (var i = 0; i < list.Count(); i++)
            {
                // Row-major placement, e.g. item 4 with 3 columns lands at column 1, row 1.
                var x = i % MaxColumns;
                var y = (int)Math.Floor(i / (float)MaxColumns);

                var child = CreateChildView(list[i]);

                Children?.Add(child, x, y);
            }
        }

        View CreateChildView(object item)
        {
            // Puts the item on the template as its BindingContext value before creating content,
            // so the new view is bound to that item.
            ItemTemplate.SetValue(BindingContextProperty, item);
            return (View)ItemTemplate.CreateContent();
        }

        #region ItemsSource Property
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                nameof(ItemsSource),
                typeof(IEnumerable),
                typeof(ButtonsGrid),
                propertyChanged: OnItemsSourceChanged);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var grid = (ButtonsGrid)bindable;
            grid.Build((IEnumerable<object>)newValue);
        }
        #endregion

        #region ItemTemplate Property
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate),
            typeof(DataTemplate),
            typeof(ButtonsGrid));

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }
        #endregion

        #region MaxColumns Property
        public static readonly BindableProperty MaxColumnsProperty = BindableProperty.Create(
            nameof(MaxColumns),
            typeof(int),
            typeof(ButtonsGrid),
            1);

        public int MaxColumns
        {
            get => (int)GetValue(MaxColumnsProperty);
            set => SetValue(MaxColumnsProperty, value);
        }
        #endregion
    }
}
