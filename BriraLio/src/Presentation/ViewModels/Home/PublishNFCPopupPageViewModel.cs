/*
 * View model for a popup that writes the card code to NFC tags while publishing is on. Start and
 * stop calls must be paired.
 */
using System.Text;
using BriraLio.Presentation.ViewModels.Base;
using Plugin.NFC;

namespace BriraLio.Presentation.ViewModels.Home
{
    /// <summary>
    /// While the popup is open, writes the card code to each NFC tag held to the phone.
    /// </summary>
    public class PublishNFCPopupPageViewModel : BaseViewModel<PublishNFCPopupPageViewModel.IPublishNFCPopupPageCallBack>
    {
        /// <summary>
        /// Null is written as an empty payload.
        /// </summary>
        private readonly string cardCode;

        public PublishNFCPopupPageViewModel(IPublishNFCPopupPageCallBack callbackListener, string cardCode) : base(callbackListener)
        {
            this.cardCode = cardCode;
        }

        /// <summary>
        /// Each call adds one more handler, so a second start without a stop writes every tag
        /// twice.
        /// </summary>
        public void StartPublishNFCTag()
        {
            CrossNFC.Current.OnTagDiscovered += Current_OnTagDiscovered;
            CrossNFC.Current.StartPublishing();
        }

        /// <summary>
        /// Removes the handler and ends publishing.
        /// </summary>
        public void StopPublishNFCTag()
        {
            CrossNFC.Current.OnTagDiscovered -= Current_OnTagDiscovered;
            CrossNFC.Current.StopPublishing();
        }

        private void Current_OnTagDiscovered(ITagInfo tagInfo, bool format)
        {
            // Replaces the tag's records with one text/plain MIME record that holds the card code
            // as UTF-8.
            tagInfo.Records = new[]
            {
                new NFCNdefRecord { TypeFormat = NFCNdefTypeFormat.Mime, MimeType = "text/plain", Payload = Encoding.UTF8.GetBytes(cardCode ?? "") }
            };
            // Writes the new records back to the tag.
            CrossNFC.Current.PublishMessage(tagInfo);
        }

        public interface IPublishNFCPopupPageCallBack : IBaseCallback
        {
        }
    }
}
