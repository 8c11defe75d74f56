/*
 * Copies a configuration text field into the card model, mapping its font attributes through the
 * given FontAttributeMapper. That mapper can throw on an unknown attribute. Position and Font are
 * dereferenced, so the configuration must supply both.
 */
using BriraLio.Domain.Handlers.Generators.Card.Models;

namespace BriraLio.Domain.Handlers.Generators.Card.Mappers
{
    public sealed class TextFieldMapper
    {
        public TextField From(FontAttributeMapper fontAttributeMapper, Data.Configurations.Card.Models.TextField textField, string text) =>
            new TextField(new Position { X = textField.Position.X, Y = textField.Position.Y },
                          new Font { Color = textField.Font.Color, Size = textField.Font.Size, IsVerticalText = textField.Font.IsVerticalText, Attributes = fontAttributeMapper.From(textField.Font.Attributes) },
                          textField.Width, textField.Height, text);
    }
}
