/*
 * Checks Converter's byte, time, end-point and type conversions, and StringConverter's parsing of
 * Size, Rectangle and IPEndPoint text, including the empty results it gives for text that does not
 * match.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using Xunit;

namespace Misc.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void Converter_RoundTrips()
        {
            byte[] bytes = Converter.StringToBytes("中文ab");
            // Each of the two Chinese characters takes two bytes and each ASCII letter takes one,
            // so 2*2 + 2 = 6.
            Assert.Equal(6, bytes.Length);
            Assert.Equal("中文ab", Converter.BytesToString(bytes));
            // Offset 2 and count 3 skip the first character's two bytes and take 文 plus a.
            Assert.Equal("文a", Converter.BytesToString(bytes, 2, 3));
            Assert.Null(Converter.StringToBytes(""));

            // One day is 86400 seconds after the 1970 epoch, plus one second.
            Assert.Equal(86401u, Converter.DateTime2Time_T(new DateTime(1970, 1, 2, 0, 0, 1)));
            Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 1), Converter.Time_T2DateTime(86401));

            var ep = new IPEndPoint(IPAddress.Loopback, 8080);
            byte[] epBytes = Converter.IPEndPoint2Bytes(ep);
            Assert.Equal(ep, Converter.Bytes2IPEndPoint(epBytes));
            // A leading byte is prepended and then skipped through offset 1.
            Assert.Equal(ep, Converter.Bytes2IPEndPoint(new byte[] { 0 }.Concat(epBytes).ToArray(), 1, epBytes.Length));

            Assert.Equal((UInt16)5, Converter.Parse("5", typeof(UInt16)));
            Assert.Equal(true, Converter.Parse("True", typeof(bool)));
            Assert.Equal(1.5f, Converter.Parse("1.5", typeof(float)));
            // double is not among the types Parse handles here, so it yields null.
            Assert.Null(Converter.Parse("1", typeof(double)));
        }

        [Fact]
        public void StringConverter_ParsesSizeRectangleAndEndPoint()
        {
            Assert.Equal(new Size(853, 772), StringConverter.ToSize("{Width=853, Height=772}"));
            Assert.Equal(new Rectangle(1, 2, 1137, 620), StringConverter.ToRectangle("{ X = 1, Y = 2, Width = 1137, Height = 620 }"));
            Assert.Equal(new Rectangle(-8, -8, 1936, 1056), StringConverter.ToRectangle("{X=-8,Y=-8,Width=1936,Height=1056}"));
            // With no port given, the end point gets port 20006.
            Assert.Equal(new IPEndPoint(IPAddress.Loopback, 20006), StringConverter.ToIPEndPoint("127.0.0.1"));
            var ep = StringConverter.ToIPEndPoint("127.0.0.1:80");
            Assert.Equal(new IPEndPoint(IPAddress.Loopback, 80), ep);
            // The colon between address and port becomes an underscore.
            Assert.Equal("127.0.0.1_80", StringConverter.IPEndPoint2DirectoryName(ep));
        }

        [Fact]
        public void StringConverter_RejectsStringsThatDoNotMatch()
        {
            // A negative width fails the match and gives Size.Empty.
            Assert.Equal(Size.Empty, StringConverter.ToSize("{Width=-1, Height=2}"));
            Assert.Equal(Rectangle.Empty, StringConverter.ToRectangle("{X=0, Y=0, Width=5}"));
            Assert.Null(StringConverter.ToIPEndPoint(""));
            Assert.Null(StringConverter.ToIPEndPoint("127.0.0.1:port"));
            Assert.Null(StringConverter.ToIPEndPoint("1:2:3"));
        }
    }
}
