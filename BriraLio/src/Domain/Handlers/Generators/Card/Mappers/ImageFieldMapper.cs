/*
 * Builds card-model image fields from configuration image fields. The position is copied into a
 * new Position, and the image comes either from a given stream or from an embedded resource. A
 * resource that cannot be loaded leaves the stream null, and Generate then skips that field.
 */
using BriraLio.Domain.Handlers.Generators.Card.Models;
using System.IO;
using System.Reflection;

namespace BriraLio.Domain.Handlers.Generators.Card.Mappers
{
    public sealed class ImageFieldMapper
    {
        public ImageField From(Data.Configurations.Card.Models.ImageField imageField, Stream imageStream) =>
            new ImageField(new Position { X = imageField.Position.X, Y = imageField.Position.Y }, imageField.Width, imageField.Height, imageStream);

        public ImageField From(Data.Configurations.Card.Models.ImageField imageField, string imageResourceID)
        {
            Stream streamFromResourceID = null;

            try
            {
                // Looks the resource up in the assembly of the code that called this method.
                // GetManifestResourceStream returns null for an unknown name, and a thrown
                // exception is swallowed, so both cases reach From with a null stream.
                streamFromResourceID = Assembly.GetCallingAssembly().GetManifestResourceStream(imageResourceID);
            }
            catch (System.Exception)
            {
                //image not defined
            }


            return From(imageField, streamFromResourceID);
        }
    }
}
