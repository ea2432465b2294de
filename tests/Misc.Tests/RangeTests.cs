/*
 * Checks Range and RangeF bounds, set operations, ordering, change notification and byte round
 * trips, plus the Union list helpers and the equality comparers. Range counts integer values
 * inclusively, so 1..5 and 6..9 can join. RangeF measures width as End-Begin and only joins
 * intervals that touch or overlap.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Misc.Tests
{
    public class RangeTests
    {
        private static Range R(int begin, int end) => new Range { Begin = begin, End = end };
        private static RangeF F(double begin, double end) => new RangeF { Begin = begin, End = end };

        [Fact]
        public void Range_SetOperationsOrderingAndBytes()
        {
            Range a = R(1, 5), b = R(3, 8), next = R(6, 9);
            // Both ends are inside: 5 is contained, 6 is not.
            Assert.True(a.Contain(R(2, 5)) && a.Contain(5) && !a.Contain(6));
            Assert.True(a.HasIntersection(b) && R(3, 4).HasIntersection(R(1, 10)));
            Assert.False(a.HasIntersection(next));
            // 1..5 and 6..9 share no value but leave no gap, so they can join; 1..5 and 7..9 leave
            // 6 between them, so they cannot.
            Assert.True(a.CanUnion(next) && next.CanUnion(a));
            Assert.False(a.CanUnion(R(7, 9)));
            Range hull = a | b, overlap = a & b;
            Assert.Equal((1, 8), (hull.Begin, hull.End));
            Assert.Equal((3, 5), (overlap.Begin, overlap.End));
            // A number compares with a range by its bounds: 0 lies before Begin 1, and 6 lies
            // after End 5.
            Assert.True(a < R(7, 9) && R(7, 9) > a && 0 < a && 6 > a && a < 6 && a > 0);
            // Mid is (1+5)/2 = 3, and Width is 5-1+1 = 5.
            Assert.Equal((3, 5, true), (a.Mid, a.Width, a.IsValid));

            var names = new List<string>();
            a.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            a.Move(2);
            Assert.Equal((3, 7), (a.Begin, a.End));
            // Each bound that changes raises Mid, Width and IsValid before its own name, once for
            // Begin and once for End.
            Assert.Equal(new[] { "Mid", "Width", "IsValid", "Begin", "Mid", "Width", "IsValid", "End" }, names);

            var back = new Range();
            // A leading byte 9 is skipped through offset 1.
            Assert.True(back.TryParse(new byte[] { 9 }.Concat(a.ToBytes()).ToArray(), 1));
            Assert.Equal((3, 7), (back.Begin, back.End));
            var copy = new Range(a.ToStruct());
            Assert.Equal((3, 7), (copy.Begin, copy.End));
        }

        [Fact]
        public void Range_EdgeCases()
        {
            // Ranges that do not meet have an empty overlap; touching ones are neither before nor after.
            Assert.False((R(1, 3) & R(5, 8)).IsValid);
            Assert.False(R(1, 4) < R(4, 6) || R(1, 4) > R(4, 6));
            var unset = new Range();
            // A new Range has no valid bounds, so Mid and Width come out as NULL_VALUE.
            Assert.Equal((MyBase.NULL_VALUE, MyBase.NULL_VALUE, false), (unset.Mid, unset.Width, unset.IsValid));

            var r = R(1, 2);
            // From offset 3, the 10-byte array has only 7 bytes left, too few, so the bounds stay
            // 1 and 2. From offset 2, the 8 remaining zero bytes load as 0 and 0.
            Assert.False(r.TryParse(new byte[10], 3));
            Assert.Equal((1, 2), (r.Begin, r.End));
            Assert.True(r.TryParse(new byte[10], 2));
            Assert.Equal((0, 0), (r.Begin, r.End));

            var names = new List<string>();
            r.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            r.Begin = 0;
            // Begin is already 0, so setting it again raises nothing.
            Assert.Empty(names);
        }

        [Fact]
        public void RangeF_SetOperationsWithNaN()
        {
            RangeF a = F(1, 2), touching = F(2, 3), apart = F(2.5, 3);
            Assert.True(a.Contain(1.5) && a.Contain(F(1, 2)) && !a.Contain(2.1));
            Assert.True(a.HasIntersection(touching) && a.CanUnion(touching));
            // A 0.5 gap between 2 and 2.5 blocks both intersection and union, while sharing the
            // point 2 allows both.
            Assert.False(a.HasIntersection(apart) || a.CanUnion(apart));
            Assert.True(a < apart && apart > a && !(a < touching) && 0.5 < a && 2.5 > a && a < 2.5 && a > 0.5);
            RangeF hull = a | apart, overlap = F(1, 5) & F(3, 8);
            Assert.Equal((1.0, 3.0), (hull.Begin, hull.End));
            Assert.Equal((3.0, 5.0), (overlap.Begin, overlap.End));
            Assert.False((a & apart).IsValid);
            // Width here is End-Begin = 1.0, not a count of values.
            Assert.Equal((1.5, 1.0, true), (a.Mid, a.Width, a.IsValid));

            var names = new List<string>();
            a.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            a.Move(0.5);
            Assert.Equal((1.5, 2.5), (a.Begin, a.End));
            Assert.Equal(8, names.Count);

            var unset = new RangeF();
            Assert.True(double.IsNaN(unset.Mid) && double.IsNaN(unset.Width) && !unset.IsValid);
            // NaN bounds make every test false, and Move keeps them NaN.
            Assert.False(unset.Contain(0) || unset.HasIntersection(a) || unset.CanUnion(a) || unset < a || unset > a);
            unset.Move(1);
            Assert.False(unset.IsValid);
        }

        [Fact]
        public void Union_FusesTouchingAndOverlappingRanges()
        {
            var list = new List<Range> { R(1, 3), R(10, 12) };
            list.Union(R(5, 6));
            Assert.Equal(new[] { R(1, 3), R(5, 6), R(10, 12) }, list, new RangeEqualityComparer());
            // 4..4 bridges 1..3 and 5..6 into 1..6, 13..20 joins 10..12 as adjacent, and 30..31 is
            // appended.
            list.Union(new List<Range> { R(4, 4), R(13, 20), R(30, 31) });
            Assert.Equal(new[] { R(1, 6), R(10, 20), R(30, 31) }, list, new RangeEqualityComparer());

            var structs = new List<RangeStruct> { new RangeStruct(1, 3), new RangeStruct(10, 12) };
            structs.Union(new List<RangeStruct> { new RangeStruct(5, 6), new RangeStruct(4, 4) });
            Assert.Equal(new[] { new RangeStruct(1, 6), new RangeStruct(10, 12) }, structs, new RangeStructEqualityComparer());

            var floats = new List<RangeF> { F(1, 2), F(5, 6) };
            // 3..4 goes between 1..2 and 5..6, 2..2.5 touches 1..2 and grows it to 1..2.5, and
            // 7..8 goes last.
            floats.Union(new List<RangeF> { F(3, 4), F(2, 2.5), F(7, 8) });
            Assert.Equal(new[] { F(1, 2.5), F(3, 4), F(5, 6), F(7, 8) }, floats, new RangeFEqualityComparer());
        }

        [Fact]
        public void EqualityComparers_HandleSameReferenceAndNull()
        {
            var r = R(1, 2);
            var f = F(1, 2);
            var rc = new RangeEqualityComparer();
            var fc = new RangeFEqualityComparer();
            Assert.True(rc.Equals(r, r) && rc.Equals(r, R(1, 2)) && !rc.Equals(r, R(1, 3)) && !rc.Equals(r, null));
            Assert.True(fc.Equals(f, f) && fc.Equals(f, F(1, 2)) && !fc.Equals(f, F(0, 2)) && !fc.Equals(null, f));
            // Equal bounds give equal hashes, as a comparer must.
            Assert.Equal(rc.GetHashCode(r), rc.GetHashCode(R(1, 2)));
            Assert.Equal(fc.GetHashCode(f), fc.GetHashCode(F(1, 2)));
        }
    }
}
