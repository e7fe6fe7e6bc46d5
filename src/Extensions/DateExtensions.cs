/*
 * Converts a nullable Unix timestamp in seconds to a DateTime, throwing TechnicalException when it
 * is null.
 */
using Elmevex.Apps.Framework.Core.Exceptions;
using System;

namespace Elmevex.Apps.Framework.Core.Extensions
{
    public static class DateExtensions
    {
        public static DateTime FromUnixTimestamp(this int? unixTimestamp)
        {
            if (!unixTimestamp.HasValue) throw new TechnicalException("unixTimestamp cannot be null");
            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // For example 86400 gives midnight one day after the epoch; negative values give
            // earlier times.
            return dateTime.AddSeconds(unixTimestamp.Value);
        }
    }
}
