using System;

namespace BriraLio.Data.Configurations.Card.Exceptions
{
    /// <summary>
    /// A size in the card layout configuration is defined wrongly.
    /// </summary>
    public sealed class WrongSizeException : Exception
    {
        public WrongSizeException(string message) : base(message)
        {
        }
    }
}
