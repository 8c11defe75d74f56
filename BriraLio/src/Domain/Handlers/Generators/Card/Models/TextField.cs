/*
 * Immutable description of one text drawn onto a card. Width and Height affect the result only
 * when Font.Size is null, where they bound the fitted text size.
 */
namespace BriraLio.Domain.Handlers.Generators.Card.Models
{
    public sealed class TextField
    {
        public Position Position { get; }
        public Font Font { get; }

        public int? Width { get; }
        public int? Height { get; }

        public string Text { get; }

        public TextField(Position position, Font font, int? width, int? height, string text)
        {
            Position = position;
            Font = font;

            Width = width;
            Height = height;

            Text = text;
        }
    }
}
