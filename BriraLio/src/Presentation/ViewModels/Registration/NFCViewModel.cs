/*
 * Reads a card identifier over NFC and hands it on as a decimal string for card registration.
 * UseNFC subscribes five CrossNFC events and starts listening, and DontUseNFC undoes this on the
 * main thread. Only OnMessageReceived does any work: it turns the tag identifier into a
 * non-negative number and passes its text to ShowCardRegistrationPage.
 */
using System;
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Domain.UseCases;
using BriraLio.Presentation.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using Plugin.NFC;
using Xamarin.Forms;

namespace BriraLio.Presentation.ViewModels.Registration
{
    public sealed class NFCViewModel : BaseViewModel<NFCViewModel.INFCCallback>
    {
        public NFCViewModel(INFCCallback callbackListener) : base(callbackListener)
        {
        }

        public void UseNFC()
        {
            // Each call adds another subscription, and each DontUseNFC removes one. Calling UseNFC
            // twice without DontUseNFC in between leaves handlers attached.
            CrossNFC.Current.OnMessageReceived += Current_OnMessageReceived;
            CrossNFC.Current.OnTagConnected += Current_OnTagConnected;
            CrossNFC.Current.OnTagDisconnected += Current_OnTagDisconnected;
            CrossNFC.Current.OnTagDiscovered += Current_OnTagDiscovered;
            CrossNFC.Current.OnMessagePublished += Current_OnMessagePublished;
            CrossNFC.Current.StartListening();
        }
        
        public void DontUseNFC()
        {
            // Unsubscribing and StopListening are posted to the main thread, so they happen after
            // DontUseNFC returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                CrossNFC.Current.OnMessageReceived -= Current_OnMessageReceived;
                CrossNFC.Current.OnTagConnected -= Current_OnTagConnected;
                CrossNFC.Current.OnTagDisconnected -= Current_OnTagDisconnected;
                CrossNFC.Current.OnTagDiscovered -= Current_OnTagDiscovered;
                CrossNFC.Current.OnMessagePublished -= Current_OnMessagePublished;
                CrossNFC.Current.StopListening();
            });
        }

        /// <summary>
        /// This handler and the three after it are empty. They are subscribed and removed together
        /// with OnMessageReceived.
        /// </summary>
        private void Current_OnMessagePublished(Plugin.NFC.ITagInfo tagInfo)
        {
        }

        private void Current_OnTagDiscovered(Plugin.NFC.ITagInfo tagInfo, bool format)
        {
        }

        private void Current_OnTagDisconnected(object sender, EventArgs e)
        {
        }

        private void Current_OnTagConnected(object sender, EventArgs e)
        {
        }
        
        private void Current_OnMessageReceived(Plugin.NFC.ITagInfo tagInfo)
        {
            // IsBusy is set before the callback and is not reset here, so later messages are
            // ignored while it stays true.
            if (!IsBusy)
            {
                IsBusy = true;
                //Trailing 00 byte keeps the identifier read as an unsigned number
                byte[] unsignedIdentifierBytes = new byte[tagInfo.Identifier.Length + 1];
                Array.Copy(tagInfo.Identifier, unsignedIdentifierBytes, tagInfo.Identifier.Length);
                // BigInteger reads the bytes little-endian, with the first identifier byte least
                // significant. For example, 04 A1 becomes 04 A1 00, which gives 41220; without the
                // extra byte the result would be -24316.
                System.Numerics.BigInteger mifareNumberInteger = new System.Numerics.BigInteger(unsignedIdentifierBytes);
                Callbacks.ShowCardRegistrationPage(mifareNumberInteger.ToString());
            }
        }

        public interface INFCCallback : IBaseCallback
        {
            void ShowCardRegistrationPage(string mifareNumber);
        }
    }
}
