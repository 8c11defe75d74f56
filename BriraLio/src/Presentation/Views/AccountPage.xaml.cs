/*
 * Code-behind for a page whose XAML is compiled at build time; it loads its layout and does no
 * extra work on item taps or on appearing.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriraLio.Presentation.Views.Common;

namespace BriraLio.Presentation.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountPage : ContentPage
    {
        public AccountPage()
        {
            InitializeComponent();
        }

        void AccountOption_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

    }
}
