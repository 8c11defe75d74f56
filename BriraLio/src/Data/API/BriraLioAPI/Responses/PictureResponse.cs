namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    /// <summary>
    /// Reprezentacja odpowiedzi z API od metody getPicture w postaci modelu w C#
    /// </summary>
    public sealed class PictureResponse
    {
        private byte[] picture;

        /// <summary>
        /// Returns the stored array itself, not a copy; null when the parameterless constructor was
        /// used.
        /// </summary>
        public byte[] GetPicture()
        {
            return this.picture;
        }

        /// <summary>
        /// Private, so the bytes can only be set through the constructor.
        /// </summary>
        private void SetPicture(byte[] value)
        {
            this.picture = value;
        }

        public PictureResponse()
        {

        }

        public PictureResponse(byte[] pictureBytes)
        {
            this.SetPicture(pictureBytes);
        }
    }
}
