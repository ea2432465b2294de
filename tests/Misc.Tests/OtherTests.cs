/*
 * Checks RList's fixed capacity and item numbering, Reverser's sorting by a named property, XY
 * ordering, cloning and copying, Ver's version text, and Debug's trace output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Misc.Tests
{
    /// <summary>
    /// Tag carries [CopyIgnore], which the copy test relies on to keep the destination's Tag.
    /// </summary>
    public class TaggedXY : XY
    {
        [CopyIgnore]
        public string Tag { get; set; }
    }

    public class OtherTests
    {
        [Fact]
        public void RList_KeepsCapacityAndNumbersItems()
        {
            var list = new RList<int>(3);
            // RAdd returns 0 while there is room; the fourth add returns 1 and drops the oldest
            // item.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { list.RAdd(1), list.RAdd(2), list.RAdd(3) });
            Assert.Equal(1, list.RAdd(4));
            Assert.Equal(new[] { 2, 3, 4 }, list);
            Assert.Equal(4, list.GetLastNo());
            // The values are chosen to equal their running numbers, so item 2 sits at index 0 and
            // number 3 at index 1.
            Assert.Equal((2, 4), (list.Index2No(0), list.Index2No(2)));
            Assert.Equal(1, list.No2Index(3));
            // Start index 1, count 2.
            Assert.Equal(new[] { 3, 4 }, list.ToArray(1, 2));
        }

        [Fact]
        public void Reverser_SortsByNamedProperty()
        {
            var points = new List<XY> { new XY(1, 5), new XY(2, 9), new XY(3, 7) };
            points.Sort(new Reverser<XY>("Y", ReverserInfo.Direction.DESC));
            Assert.Equal(new[] { 9.0, 7, 5 }, points.Select(p => p.Y));
            points.Sort(new Reverser<XY>("X", ReverserInfo.Direction.ASC));
            Assert.Equal(new[] { 1.0, 2, 3 }, points.Select(p => p.X));
        }

        [Fact]
        public void XY_OrdersByXAndCopiesAllButIgnored()
        {
            var points = new List<XY> { new XY(3, 1), new XY(1, 2) };
            points.Sort();
            Assert.Equal(new[] { 1.0, 3 }, points.Select(p => p.X));

            var clone = (XY)points[0].Clone();
            Assert.Equal((1.0, 2.0), (clone.X, clone.Y));

            var dest = new TaggedXY { Tag = "kept" };
            dest.Copy(new TaggedXY { X = 4, Y = 5, Tag = "source" });
            Assert.Equal((4.0, 5.0, "kept"), (dest.X, dest.Y, dest.Tag));
        }

        [Fact]
        public void Ver_ReadsProductVersionAndBuildDate()
        {
            // Product, version and build date come from the assembly that holds SrcType; the date
            // is that file's last write time.
            var ver = new Ver { SrcType = typeof(Range) };
            string built = File.GetLastWriteTime(typeof(Range).Assembly.Location).ToString("yyyyMMdd");
            Assert.Equal(("Misc", "v1.0.0.0", built), (ver.Product, ver.V, ver.BuildTime));
            Assert.Equal("Misc v1.0.0.0 at " + built, ver.ToString());
        }

        [Fact]
        public void Debug_PrintsTraceLines()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // Console output is redirected to a StringWriter and restored in finally, so a failing
            // call does not leave other tests writing into it.
            Console.SetOut(output);
            try
            {
                Debug.printf("one");
                Debug.printf2("two");
            }
            finally
            {
                Console.SetOut(console);
            }
            string[] lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            // printf's lines start with "1." and printf2's with "2.", each followed by an integer
            // in parentheses and then the text.
            Assert.Matches(@"^1\.\(-?\d+\)one$", lines[0]);
            Assert.Matches(@"^2\.\(-?\d+\)two$", lines[1]);
        }
    }
}
