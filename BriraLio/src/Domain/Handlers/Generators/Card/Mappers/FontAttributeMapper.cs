/*
 * Converts configuration font attributes into the card model's FontAttribute. Only BOLD and ITALIC
 * have counterparts. Any other value throws FontAttributeException, and in the list overload one
 * such value makes the whole call throw. A null list gives null, not an empty list.
 */
using BriraLio.Domain.Handlers.Generators.Card.Mappers.Exceptions;
using BriraLio.Domain.Handlers.Generators.Card.Models;
using System.Collections.Generic;
using System.Linq;

namespace BriraLio.Domain.Handlers.Generators.Card.Mappers
{
    public sealed class FontAttributeMapper
    {
        public FontAttribute From(Data.Configurations.Card.Enums.FontAttribute fontAttribute)
        {
            switch (fontAttribute)
            {
                case Data.Configurations.Card.Enums.FontAttribute.BOLD:
                    return FontAttribute.BOLD;

                case Data.Configurations.Card.Enums.FontAttribute.ITALIC:
                    return FontAttribute.ITALIC;

                default:
                    throw new FontAttributeException();
            }
        }

        public List<FontAttribute> From(List<Data.Configurations.Card.Enums.FontAttribute> fontAttributes)
        {
            if (fontAttributes == null)
                return null;

            // The mapping runs at once through ToList, so an unmappable value throws here and not
            // later.
            return (from fontAttribute in fontAttributes
                    select From(fontAttribute)).ToList();
        }
    }
}
