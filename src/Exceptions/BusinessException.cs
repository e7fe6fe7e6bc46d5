/*
 * Marks failures of business rules, separate from TechnicalException so callers can catch each
 * kind apart.
 */
using System;

namespace Elmevex.Apps.Framework.Core.Exceptions
{
    public class BusinessException : Exception
    {
        public BusinessException(string message) : base(message) { }
        public BusinessException(string message, Exception innerException) : base(message, innerException) { }
    }
}
