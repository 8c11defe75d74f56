/*
 * Immutable description of one image drawn onto a card. A null Width or Height means the decoded
 * bitmap's own size is used. The stream is disposed when the field is drawn.
 */
using System.IO;

namespace BriraLio.Domain.Handlers.Generators.Card.Models
{
    public sealed class ImageField
    {
        public Position Position { get; }

        public int? Width { get; }
        public int? Height { get; }

        public Stream ImageStream { get; }

        public ImageField(Position position, int? width, int? height, Stream imageStream)
        {
            Position = position;

            Width = width;
            Height = height;

            ImageStream = imageStream;
        }
    }
}
