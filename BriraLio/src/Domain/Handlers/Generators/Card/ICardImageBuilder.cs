/*
 * Fluent builder for a card image. Text and image fields are added, each call returning the
 * builder for chaining, and then Generate produces the result of type T.
 */
using BriraLio.Domain.Handlers.Generators.Card.Models;

namespace BriraLio.Domain.Handlers.Generators.Card
{
    public interface ICardImageBuilder<T>
    {
        ICardImageBuilder<T> AddTextField(params TextField[] textFields);

        ICardImageBuilder<T> AddImageField(params ImageField[] imageFields);

        T Generate();
    }
}
