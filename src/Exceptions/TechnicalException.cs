/*
 * Marks technical failures, such as a null Unix timestamp in DateExtensions, separate from
 * BusinessException.
 */
using System;

namespace Elmevex.Apps.Framework.Core.Exceptions
{
    public class TechnicalException : Exception
    {
        public TechnicalException(string message) : base(message) { }
        public TechnicalException(string message, Exception innerException) : base(message, innerException) { }
    }
}
