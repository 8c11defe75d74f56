// Stand-in for the Plugin.NFC package (not served here): an NFC reader whose tags come from the Host.
using System;

namespace Plugin.NFC
{
    /// <summary>
    /// A tag's message was read.
    /// </summary>
    public delegate void NdefMessageReceivedEventHandler(ITagInfo tagInfo);

    /// <summary>
    /// A tag is at the reader while publishing; format tells whether it is to be cleared.
    /// </summary>
    public delegate void TagDiscoveredEventHandler(ITagInfo tagInfo, bool format);

    /// <summary>
    /// A message was written to a tag.
    /// </summary>
    public delegate void NdefMessagePublishedEventHandler(ITagInfo tagInfo);

    /// <summary>
    /// The NFC reader.
    /// </summary>
    public interface INFC
    {
        event NdefMessageReceivedEventHandler OnMessageReceived;

        event TagDiscoveredEventHandler OnTagDiscovered;

        event NdefMessagePublishedEventHandler OnMessagePublished;

        event EventHandler OnTagConnected;

        event EventHandler OnTagDisconnected;

        bool IsAvailable { get; }

        bool IsEnabled { get; }

        void StartListening();

        void StopListening();

        void StartPublishing(bool clearMessage = false);

        void StopPublishing();

        void PublishMessage(ITagInfo tagInfo, bool makeReadOnly = false);
    }

    /// <summary>
    /// Gives the one NFC reader of the device.
    /// </summary>
    public static class CrossNFC
    {
        public static bool IsSupported => true;

        public static INFC Current { get; } = new NFCImplementation();
    }

    /// <summary>
    /// A reader that is always there and on; the Host holds cards to it with Present.
    /// </summary>
    public sealed class NFCImplementation : INFC
    {
        private bool listening;

        private bool publishing;

        private bool clearOnPublish;

        public event NdefMessageReceivedEventHandler OnMessageReceived;

        public event TagDiscoveredEventHandler OnTagDiscovered;

        public event NdefMessagePublishedEventHandler OnMessagePublished;

        public event EventHandler OnTagConnected;

        public event EventHandler OnTagDisconnected;

        public bool IsAvailable => true;

        public bool IsEnabled => true;

        /// <summary>
        /// Host hook: the records last written to a tag, or null.
        /// </summary>
        public NFCNdefRecord[] PublishedRecords { get; private set; }

        public void StartListening()
        {
            listening = true;
        }

        public void StopListening()
        {
            listening = false;
        }

        public void StartPublishing(bool clearMessage = false)
        {
            publishing = true;
            clearOnPublish = clearMessage;
        }

        public void StopPublishing()
        {
            publishing = false;
        }

        /// <summary>
        /// Writes the tag's records: keeps them in PublishedRecords and raises OnMessagePublished.
        /// </summary>
        public void PublishMessage(ITagInfo tagInfo, bool makeReadOnly = false)
        {
            if (tagInfo == null)
            {
                throw new ArgumentNullException(nameof(tagInfo));
            }
            if (!tagInfo.IsWritable)
            {
                throw new InvalidOperationException("The tag is not writable.");
            }
            PublishedRecords = tagInfo.Records ?? new NFCNdefRecord[0];
            if (makeReadOnly)
            {
                tagInfo.IsWritable = false;
            }
            OnMessagePublished?.Invoke(tagInfo);
        }

        /// <summary>
        /// Host hook: a card with this identifier is held to the reader. While listening it is
        /// connected, read (OnMessageReceived carries the identifier) and disconnected; while
        /// publishing it is offered through OnTagDiscovered. Returns false when neither is on.
        /// </summary>
        public bool Present(byte[] identifier)
        {
            var tag = new TagInfo(identifier);
            if (listening)
            {
                OnTagConnected?.Invoke(this, EventArgs.Empty);
                OnMessageReceived?.Invoke(tag);
                OnTagDisconnected?.Invoke(this, EventArgs.Empty);
            }
            if (publishing)
            {
                OnTagDiscovered?.Invoke(tag, clearOnPublish);
            }
            return listening || publishing;
        }
    }
}
