/*
 * Bundles picture bytes, a message type ID and a file-name header value with the token. The bytes
 * sit in a private field reached only through GetPictureData, and the field keeps the caller's
 * array itself, not a copy.
 */
using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    public sealed class SendPictureArgs : TokenArgs
    {
        private byte[] pictureData;

        public byte[] GetPictureData()
        {
            return this.pictureData;
        }

        private void SetPictureData(byte[] value)
        {
            this.pictureData = value;
        }

        public string TypeAndFileName { get; private set; }

        public int MessageTypeId { get; set; }

        public SendPictureArgs(string token, byte[] pictureData, string serverFileName, int messageTypeId) : base(token)
        {
            this.SetPictureData(pictureData);
            // For "photo.jpg" this gives "attachment; filename=photo.jpg", with the name unquoted.
            this.TypeAndFileName = "attachment; filename=" + serverFileName;
            this.MessageTypeId = messageTypeId;
        }
    }
}
