/*
 * Base builder for card images. It collects text and image fields through chained Add calls, and a
 * subclass's Generate turns them into a result of type T. The field lists are internal so that the
 * subclass can read them when it draws.
 */
using BriraLio.Domain.Handlers.Generators.Card.Models;
using System.Collections.Generic;

namespace BriraLio.Domain.Handlers.Generators.Card
{
    public abstract class CardImageGenerationHandler<T> : ICardImageBuilder<T>
    {
        internal List<TextField> textFields;
        internal List<ImageField> imageFields;

        internal CardImageGenerationHandler() : base()
        {
            textFields = new List<TextField>();
            imageFields = new List<ImageField>();
        }

        public abstract T Generate();

        /// <summary>
        /// A null array, and any null entries in it, are skipped. The builder itself is returned so
        /// calls can be chained.
        /// </summary>
        public ICardImageBuilder<T> AddTextField(params TextField[] textFields)
        {
            if (textFields == null)
                return this;

            foreach (var field in textFields)
                if (field != null)
                    this.textFields.Add(field);

            return this;
        }

        public ICardImageBuilder<T> AddImageField(params ImageField[] imageFields)
        {
            if (imageFields == null)
                return this;

            foreach (var field in imageFields)
                if (field != null)
                    this.imageFields.Add(field);

            return this;
        }
    }
}
