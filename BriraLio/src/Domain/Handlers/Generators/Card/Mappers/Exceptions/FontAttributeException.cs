/*
 * Thrown when a configuration font attribute has no model counterpart.
 */
using System;

namespace BriraLio.Domain.Handlers.Generators.Card.Mappers.Exceptions
{
    public sealed class FontAttributeException : Exception
    {
        public FontAttributeException() : base()
        {
        }
    }
}
