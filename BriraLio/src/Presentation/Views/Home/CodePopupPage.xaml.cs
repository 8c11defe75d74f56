/*
 * Builds a popup that lists a user's reductions. The view model is created with this page as its
 * callback, and it passes Reduction entities to CreateViewForUserReductions. That method switches
 * to the main thread and adds one scrollable block per reduction to Container. Each block stacks
 * centered name/value label pairs; validity dates are shown only when the reduction's flag asks
 * for them. The close button pops this page off the popup navigation stack.
 */
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Presentation.ViewModels.Home;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CodePopupPage : Rg.Plugins.Popup.Pages.PopupPage, ICodePopupPageCallback
    {
        private readonly CodePopupPageViewModel viewModel;

        public CodePopupPage()
        {
            InitializeComponent();
            // The view model gets this page as its ICodePopupPageCallback so it can push reduction
            // lists back, and the same instance serves as the binding context.
            BindingContext = this.viewModel = new CodePopupPageViewModel(this);
        }

        public void CreateViewForUserReductions(List<Reduction> reductions)
        {
            // Queues the layout work on the UI thread, so the callback can be invoked from any
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Blocks are only appended and Container is never cleared, so a second call adds
                // the same reductions again.
                foreach (var reduction in reductions)
                {
                    this.CreateViewForReduction(reduction);
                }
            });
        }

        private async void OnCloseButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        private void CreateViewForReduction(Reduction reduction)
        {
            ScrollView scroll = new ScrollView
            {
                Margin = new Thickness(5, 0, 0, 10)
            };

            StackLayout layout = new StackLayout();
            layout.Children.Add(CreateOneFieldInfo("Ulga: ", reduction.Name));
            if (reduction?.ReductionsValidityVisible == true)
            {
                // A missing date shows the fixed "Bezterminowo" text instead of a dd.MM.yyyy
                // string.
                layout.Children.Add(CreateOneFieldInfo("Ważna od: ", reduction?.ValidFrom != null ? reduction.ValidFrom?.ToString("dd.MM.yyyy") : "Bezterminowo"));
                layout.Children.Add(CreateOneFieldInfo("Ważna do: ", reduction?.ValidTo != null ? reduction.ValidTo?.ToString("dd.MM.yyyy") : "Bezterminowo"));
            }
            layout.Children.Add(CreateOneFieldInfo("Opis: ", reduction?.Description));

            scroll.Content = layout;
            Container.Children.Add(scroll);
        }

        private StackLayout CreateOneFieldInfo(string fieldName, string fieldValue)
        {
            StackLayout wrapperStackLayout = new StackLayout();
            wrapperStackLayout.Orientation = StackOrientation.Horizontal;
            // Center with expansion off keeps each label pair at its natural width, centered in
            // the block.
            wrapperStackLayout.HorizontalOptions = new LayoutOptions(LayoutAlignment.Center, false);

            Label fieldNameLabel = new Label
            {
                Text = fieldName,
                Style = (Style)Resources["detailText"]
            };

            Label fieldValueLabel = new Label
            {
                Text = fieldValue,
                Style = (Style)Resources["detailText"]
            };

            wrapperStackLayout.Children.Add(fieldNameLabel);
            wrapperStackLayout.Children.Add(fieldValueLabel);

            return wrapperStackLayout;
        }
    }
}
