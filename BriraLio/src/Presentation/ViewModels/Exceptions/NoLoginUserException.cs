/*
 * A sealed exception type that only carries a message, optionally wrapping the exception that
 * caused it.
 */
using System;

namespace BriraLio.Presentation.ViewModels.Exceptions
{
    public sealed class NoLoginUserException : Exception
    {
        public NoLoginUserException(string message) : base(message)
        {
        }
        /// <summary>
        /// Passes the cause to the base class, which exposes it through InnerException.
        /// </summary>
        public NoLoginUserException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
