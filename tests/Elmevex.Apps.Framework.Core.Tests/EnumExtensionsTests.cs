/*
 * Checks GetDescription on enum values. It returns the Description attribute's text if there is
 * one, else the member name, and for an undefined value such as (Color)7 its number. A plain int
 * such as 5 throws ArgumentException.
 */
using System;
using System.ComponentModel;
using Elmevex.Apps.Framework.Core.Extensions;
using Xunit;

namespace Elmevex.Apps.Framework.Core.Tests
{
    public class EnumExtensionsTests
    {
        public enum Color
        {
            [Description("Bright red")]
            Red,
            Blue
        }

        [Fact]
        public void DescribesByAttributeElseName()
        {
            Assert.Equal("Bright red", Color.Red.GetDescription());
            Assert.Equal("Blue", Color.Blue.GetDescription());
            Assert.Equal("7", ((Color)7).GetDescription());
            Assert.Throws<ArgumentException>(() => 5.GetDescription());
        }
    }
}
