/*
 * Checks that FromXml reads a document whose root is named after the type, and that a different
 * root or non-XML text throws InvalidOperationException.
 */
using System;
using Elmevex.Apps.Framework.Core.Extensions;
using Xunit;

namespace Elmevex.Apps.Framework.Core.Tests
{
    public class XmlConvertExtensionsTests
    {
        public class Point
        {
            public int X { get; set; }
            public string Label { get; set; }
        }

        [Fact]
        public void ReadsDocumentAndRejectsOtherText()
        {
            Point point = "<Point><X>3</X><Label>p</Label></Point>".FromXml<Point>();
            Assert.Equal(3, point.X);
            Assert.Equal("p", point.Label);
            // This root is well-formed XML but is not named Point, so it is rejected.
            Assert.Throws<InvalidOperationException>(() => "<Other />".FromXml<Point>());
            Assert.Throws<InvalidOperationException>(() => "not xml".FromXml<Point>());
        }
    }
}
