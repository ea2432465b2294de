/*
 * Checks DATARANGE interval states, cutting and zooming. It also checks MyMath's statistics over
 * int and double arrays, where MyBase.NULL_VALUE and NaN mark missing values, along with the
 * statistics extension methods on Enumerable and MyBase's bit helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Misc.Tests
{
    public class MathTests
    {
        private static readonly int NULL = MyBase.NULL_VALUE;
        private const double NaN = double.NaN;

        [Fact]
        public void DataRange_StatesSameCutAndZoom()
        {
            var r = new DATARANGE(10, 20);
            DATARANGE same, left, right;
            // getSame returns how the argument meets r and outputs their overlap; for example,
            // 10..20 with 5..15 gives 10..15.
            Assert.Equal(DATARANGE.STATE.Contain, r.getSame(new DATARANGE(12, 15), out same));
            Assert.Equal((12, 15), (same.start, same.end));
            Assert.Equal(DATARANGE.STATE.IsContained, r.getSame(new DATARANGE(5, 25), out same));
            Assert.Equal((10, 20), (same.start, same.end));
            Assert.Equal(DATARANGE.STATE.Intersect_Right, r.getSame(new DATARANGE(5, 15), out same));
            Assert.Equal((10, 15), (same.start, same.end));
            Assert.Equal(DATARANGE.STATE.Intersect_Left, r.getSame(new DATARANGE(15, 25), out same));
            Assert.Equal((15, 20), (same.start, same.end));
            Assert.Equal(DATARANGE.STATE.Separate, r.hasSame(new DATARANGE(1, 9)));
            Assert.Equal(DATARANGE.STATE.Separate, r.hasSame(new DATARANGE(21, 30)));

            // cut removes the argument with inclusive ends, so cutting 12..15 out of 10..20 leaves
            // 10..11 and 16..20. A range that does not meet r leaves all of r on the left.
            Assert.Equal(DATARANGE.STATE.Contain, r.cut(new DATARANGE(12, 15), out left, out right));
            Assert.Equal((10, 11, 16, 20), (left.start, left.end, right.start, right.end));
            r.cut(new DATARANGE(5, 25), out left, out right);
            Assert.True(left.isEmpty && right.isEmpty);
            r.cut(new DATARANGE(5, 15), out left, out right);
            Assert.True(left.isEmpty && (right.start, right.end) == (16, 20));
            r.cut(new DATARANGE(15, 25), out left, out right);
            Assert.True((left.start, left.end) == (10, 14) && right.isEmpty);
            r.cut(new DATARANGE(30, 40), out left, out right);
            Assert.True((left.start, left.end) == (10, 20) && right.isEmpty);

            // Zooms to 21 values about the centre 15: from 15-10 = 5 to 15+10 = 25.
            r.zoom(21);
            Assert.Equal((5, 25), (r.start, r.end));
            // From 5..25, centre 15 and width 11 give 10..20, then the right end is held at 12.
            // Next, centre 11 and width 21 give 1..21, with the left end held at 8.
            r.zoom_rightLimit(11, 12);
            Assert.Equal((10, 12), (r.start, r.end));
            r.zoom_leftLimit(21, 8);
            Assert.Equal((8, 21), (r.start, r.end));
        }

        [Fact]
        public void MyMath_SkipsMissingValues()
        {
            int[] ints = { 3, NULL, 9, 1 };
            double[] doubles = { 3, NaN, 9, 1 };
            Assert.Equal((12, 8), (MyMath.ROUNDUP2(10, 4), MyMath.ROUNDUP2(8, 4)));
            Assert.Equal((9, 1), (MyMath.Max(ints), MyMath.Min(ints)));
            Assert.Equal((9.0, 1.0), (MyMath.Max(doubles), MyMath.Min(doubles)));
            Assert.Equal((NULL, NULL), (MyMath.Max(new[] { NULL }), MyMath.Min(new[] { NULL })));
            Assert.True(double.IsNaN(MyMath.Max(new[] { NaN })) && double.IsNaN(MyMath.Min(new[] { NaN })));

            // NULL is skipped: (3+9+1)/3 = 13/3, which as an int is 4.
            Assert.Equal(4, MyMath.Avg(ints));
            Assert.Equal(13 / 3.0, MyMath.Avg(doubles));
            // The expected 3 and 5 match indices 0..1 (3, with NULL skipped) and indices 2..3
            // ((9+1)/2).
            Assert.Equal(3, MyMath.Avg(ints, -1, 1));
            Assert.Equal(5, MyMath.AvgNoDirection(ints, 3, 2));
            Assert.Equal(NULL, MyMath.Avg(new[] { NULL }));
            Assert.True(double.IsNaN(MyMath.Avg(new[] { NaN })));

            Assert.Equal(2, MyMath.Sigma(new[] { 2, NULL, 4, 6, 8 }));
            // The values 2, 4, 6 and 8 have mean 5 and squared deviations summing to 9+1+1+9 = 20,
            // divided by n-1 = 3.
            Assert.Equal(Math.Sqrt(20 / 3.0), MyMath.Sigma(new[] { 2, NaN, 4, 6, 8 }, 0, 4), 9);
            Assert.Equal(0, MyMath.Sigma(new[] { 2, 4 }));
            Assert.Equal(NULL, MyMath.Sigma(new[] { NULL, NULL }));
            Assert.True(double.IsNaN(MyMath.Sigma(new[] { NaN }, 0, 0)));
        }

        [Fact]
        public void MyMath_CorrelAndLinest()
        {
            Assert.Equal(1, MyMath.Correl(new[] { 1, 2, 3, NULL }, new[] { 3, 5, 7, 100 }), 9);
            // Offset 1 starts the first array at 1, so {1,2,3} is set against {7,5,3}, giving a
            // correlation of -1.
            Assert.Equal(-1, MyMath.Correl(new[] { 9, 1, 2, 3 }, 1, new[] { 7, 5, 3 }, 0, 3), 9);
            Assert.Equal(1, MyMath.Correl(new[] { 1, 2, 3, NaN }, new[] { 3, 5, 7, 100.0 }), 9);
            Assert.Equal(0, MyMath.Correl(new[] { NaN }, new[] { 1.0 }));

            // a is the slope and b the intercept of y = {3,5,7} on x = {1,2,3}: the slope is 2 per
            // step, and the intercept is 3 - 2*1 = 1.
            MyMath.Linest(new[] { 3, 5, 7, NULL }, new[] { 1, 2, 3, 4 }, out double a, out double b);
            Assert.Equal((2.0, 1.0), (a, b));
            MyMath.Linest(new[] { 3, 5, 7, 1.0 }, new[] { 1, 2, 3, NaN }, out a, out b);
            Assert.Equal((2.0, 1.0), (a, b));
            MyMath.Linest(new[] { 3.0 }, new[] { 1.0 }, out a, out b);
            Assert.Equal((1.0, 0.0), (a, b));
            // Products such as 200000*100000 exceed the Int32 range, yet the fit must still come
            // out as 2 and 0.
            MyMath.Linest(new[] { 200000, 400000, 600000 }, new[] { 100000, 200000, 300000 }, out a, out b);
            Assert.Equal((2.0, 0.0), (a, b));
            Assert.ThrowsAny<Exception>(() => MyMath.Linest(new[] { 1, 2 }, new[] { 1 }, out a, out b));
            Assert.ThrowsAny<Exception>(() => MyMath.Linest(new[] { 1.0, 2 }, new[] { 1.0 }, out a, out b));
        }

        [Fact]
        public void MyMath_MapWithOneAndSeveralAnchors()
        {
            // One anchor shifts every value: index 1 to index 3 is a shift of 2 with wrapping, so
            // 10 goes to index 2 and 30 to index 0.
            Assert.Equal(new[] { 30, 40, 10, 20 }, MyMath.Map(new[] { 10, 20, 30, 40 }, new Dictionary<int, int> { { 1, 3 } }));
            Assert.Equal(new[] { 1.0, 2 }, MyMath.Map(new[] { 1.0, 2 }, null));
            var anchors = new Dictionary<int, int> { { 0, 0 }, { 4, 2 } };
            // Anchors 0 to 0 and 4 to 2 halve the spacing, so output 1 takes input 2 and output 2
            // takes input 4.
            Assert.Equal(new[] { 0, 20, 40, 40, NULL, 0 }, MyMath.Map(new[] { 0, 10, 20, 30, 40, NULL }, anchors));
            Assert.Equal(new[] { 0, 20, 40, 45, 50, 25.0 }, MyMath.Map(new[] { 0, 10, 20, 30, 40, 50.0 }, anchors));
            Assert.Equal(new[] { 0, 20, 40, 40, NaN, 0 }, MyMath.Map(new[] { 0, 10, 20, 30, 40, NaN }, anchors));
            Assert.Equal(new[] { 3.0, 1, 2 }, MyMath.Map(new[] { 1.0, 2, 3 }, new Dictionary<int, int> { { 0, 1 } }));
        }

        [Fact]
        public void Enumerable_Statistics()
        {
            // The eight values have mean 5 and squared deviations summing to 32, divided by n-1 =
            // 7.
            Assert.Equal(Math.Sqrt(32 / 7.0), new[] { 2, 4, 4, 4, 5, 5, 7, 9 }.Sigma(), 9);
            Assert.Equal(1, new[] { 1, NaN, 2, 3 }.Sigma());
            Assert.True(double.IsNaN(new[] { 1.0, NaN }.Sigma()));
            // With mean 2 and sigma 1: min(5-2, 2-0)/(3*1) = 2/3. With limits 0 and -5: min(0-2,
            // 2+5)/3 = -2/3.
            Assert.Equal(2 / 3.0, new[] { 1, NaN, 2, 3 }.CPK(5, 0), 9);
            Assert.Equal(-2 / 3.0, new[] { 1, NaN, 2, 3 }.CPK(0, -5), 9);
            Assert.Equal(-1, new[] { 1.0 }.CPK(5, 0));

            // Bins of width 1 are keyed by their lower edge: 0.5 falls in bin 0, 1.2 and 1.7 in
            // bin 1, and 3.1 in bin 3. NaN is skipped, and the empty bin 2 does not appear.
            var histogram = new[] { 3.1, 0.5, NaN, 1.2, 1.7 }.GetHistogram(1);
            Assert.Equal(new[] { (0.0, 1.0), (1.0, 2.0), (3.0, 1.0) }, histogram.Select(p => (p.X, p.Y)));

            Assert.Equal(2, new[] { 1, NaN, 3 }.AverageNoNull());
            Assert.True(double.IsNaN(new[] { NaN }.AverageNoNull()) && double.IsNaN(new double[0].AverageNoNull()));

            var list = new List<int> { 1, 2 };
            Assert.True(Misc.Enumerable.SequenceEqual(list, list, null));
            Assert.True(Misc.Enumerable.SequenceEqual(list, new[] { 1, 2 }, EqualityComparer<int>.Default));
            Assert.False(Misc.Enumerable.SequenceEqual(list, null, EqualityComparer<int>.Default));

            // A window of ±1 with NaN skipped gives (1+2)/2, (1+2)/2, (2+4)/2 and 4.
            Assert.Equal(new[] { 1.5, 1.5, 3, 4 }, new[] { 1, 2, NaN, 4 }.Smooth(1));
            Assert.Equal(new[] { NaN, 1 }, new[] { NaN, 1 }.Smooth(0));
            Assert.Equal(new[] { NaN }, new[] { NaN }.Smooth(2));
        }

        [Fact]
        public void MyBase_BitsAndNullValue()
        {
            uint u = 0;
            MyBase.SIGNBIT(ref u, 3);
            Assert.Equal(MyBase.BIT(3), u);
            Assert.True(MyBase.CHECKBIT(u, 3) && !MyBase.CHECKBIT(u, 2));
            MyBase.CLEARBIT(ref u, 3);
            Assert.Equal(0u, u);

            ushort s = 0;
            MyBase.SIGNBIT(ref s, 15);
            Assert.Equal(MyBase.BIT((ushort)15), s);
            MyBase.CLEARBIT(ref s, 15);
            byte b = 1;
            MyBase.SIGNBIT(ref b, 7);
            Assert.Equal(0x81, b);
            MyBase.CLEARBIT(ref b, 0);
            Assert.Equal((0, 0x80), (s, b));

            Assert.False(MyBase.ISVALIDATA(MyBase.NULL_VALUE) || MyBase.ISVALIDATA((long)MyBase.NULL_VALUE));
            Assert.True(MyBase.ISVALIDATA(0));
        }
    }
}
