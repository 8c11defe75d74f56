// Stand-in for the Plugin.NFC package (not served here): a tag and its NDEF records.
using System;

namespace Plugin.NFC
{
    /// <summary>
    /// How the type of an NDEF record is given.
    /// </summary>
    public enum NFCNdefTypeFormat
    {
        Empty,
        WellKnown,
        Mime,
        Uri
    }

    /// <summary>
    /// One NDEF record of a tag's message.
    /// </summary>
    public class NFCNdefRecord
    {
        public NFCNdefTypeFormat TypeFormat { get; set; }

        public string MimeType { get; set; }

        public byte[] Payload { get; set; }
    }

    /// <summary>
    /// A tag at the reader.
    /// </summary>
    public interface ITagInfo
    {
        byte[] Identifier { get; }

        /// <summary>
        /// The tag's message; set before publishing it.
        /// </summary>
        NFCNdefRecord[] Records { get; set; }

        bool IsWritable { get; set; }
    }

    /// <summary>
    /// A tag with its identifier; an NDEF tag is writable, others are not.
    /// </summary>
    public class TagInfo : ITagInfo
    {
        public TagInfo(byte[] identifier, bool isNdef = true)
        {
            Identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
            IsWritable = isNdef;
        }

        public byte[] Identifier { get; }

        public NFCNdefRecord[] Records { get; set; } = new NFCNdefRecord[0];

        public bool IsWritable { get; set; }
    }
}
