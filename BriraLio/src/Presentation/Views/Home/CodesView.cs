/*
 * Builds a list of rows for the logged user's card codes, once, when the view is constructed; each
 * row opens a popup when tapped. The card is read before any row exists and is captured by the
 * popup factories, so every popup shows the values as they were at load time.
 */
using System;
using System.Collections.Generic;
using BriraLio.Configurations;
using BriraLio.Domain.UseCases;
using BriraLio.Models.Home;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Home
{
    /// <summary>
    /// The "Kody i ulgi" tab: the codes of the logged user's card; a tap opens the popup of that
    /// code, or the list of reductions.
    /// </summary>
    public class CodesView : ContentView
    {
        public CodesView()
        {
            // This call is not awaited, so the view has no content until the load completes, and a
            // failure leaves it empty.
            LoadCodes();
        }

        private async void LoadCodes()
        {
            try
            {
                // This is null when no user is logged in or the user has no card; the popups then
                // receive null values.
                var card = (await new UseCaseFactory().GetCurrentLoginUserUseCase().Use())?.Card;
                var codes = new StackLayout { Padding = 10, Spacing = 10 };

                // The bar code row exists only when this build flag is on; the other three rows
                // are always added.
                if (BuildConfig.USER_BARCODE_VISIBILITY)
                    codes.Children.Add(CreateCodeRow(new CodeBadge { Name = "Kod kreskowy", ImagePath = "ic_barcode" }, () => new BarCodePopupPage(card?.BarCode)));
                codes.Children.Add(CreateCodeRow(new CodeBadge { Name = "Kod QR", ImagePath = "ic_qrcode" }, () => new QRCodePopupPage(card?.QRCode)));
                codes.Children.Add(CreateCodeRow(new CodeBadge { Name = "Ulgi", ImagePath = "ic_reductions" }, () => new CodePopupPage()));
                codes.Children.Add(CreateCodeRow(new CodeBadge { Name = "NFC", ImagePath = "ic_nfc" }, () => new PublishNFCPopupPage(card?.MifareNumber)));

                Content = new ScrollView { Content = codes };
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
        }

        /// <summary>
        /// The factory runs on each tap, so every tap pushes a new popup page.
        /// </summary>
        private View CreateCodeRow(CodeBadge codeBadge, Func<PopupPage> createPopup)
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Image { Source = codeBadge.ImagePath, WidthRequest = 32, HeightRequest = 32 },
                    new Label { Text = codeBadge.Name, FontSize = 16, TextColor = Color.Black, VerticalOptions = LayoutOptions.Center }
                }
            };
            row.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () => await PopupNavigation.Instance.PushAsync(createPopup())) });
            return row;
        }
    }
}
