/*
 * Checks that FromUnixTimestamp turns a count of seconds since the Unix epoch into a DateTime, and
 * that it throws TechnicalException when the count is null.
 */
using System;
using Elmevex.Apps.Framework.Core.Exceptions;
using Elmevex.Apps.Framework.Core.Extensions;
using Xunit;

namespace Elmevex.Apps.Framework.Core.Tests
{
    public class DateExtensionsTests
    {
        [Fact]
        public void ConvertsSecondsSinceEpochAndRejectsNull()
        {
            Assert.Equal(new DateTime(2001, 9, 9, 1, 46, 40), ((int?)1000000000).FromUnixTimestamp());
            Assert.Throws<TechnicalException>(() => ((int?)null).FromUnixTimestamp());
        }
    }
}
