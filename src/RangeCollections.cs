/*
 * Equality comparers and sorted-union helpers for the three interval types Range, RangeStruct and
 * RangeF. Each single-interval Union keeps a list ordered by position. The new interval absorbs
 * every element it CanUnion with, removing that element, and is then inserted before the first
 * element it lies wholly before, or appended at the end. The list overload feeds each element of
 * the second list through the single-interval Union in turn, so the first list is changed in place
 * and the second is only read. Two intervals count as equal when both bounds match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Misc
{
    public class RangeStructEqualityComparer : IEqualityComparer<RangeStruct>
    {
        public bool Equals(RangeStruct x, RangeStruct y)
        {
            if (x.Begin == y.Begin && x.End == y.End)
            {                
                return true;
            }
            return false;
        }

        /// <summary>
        /// The hash is Begin's hash XOR End's hash. When the two are equal the XOR would give 0, so
        /// Begin's hash alone is kept. For ints the hash is the value itself: Begin 1 and End 2
        /// give 1^2 = 3, while Begin = End = 5 gives 5.
        /// </summary>
        public int GetHashCode(RangeStruct obj)
        {
            var result = obj.Begin.GetHashCode();
            var result2 = obj.End.GetHashCode();
            if (result != result2)
                result ^= result2;

            return result;
        }
    }
    public static class EListRangeStruct
    {
        /// <summary>
        /// Trace for the list {1-3, 5-6, 10-12} and r = 4-4. 1-3 is adjacent, so r becomes 1-4 and
        /// 1-3 is removed. 5-6 is adjacent too, giving 1-6. 10-12 lies after it, so 1-6 is inserted
        /// at index 0, leaving {1-6, 10-12}.
        /// </summary>
        public static void Union(this List<RangeStruct> rlist, RangeStruct r)
        {
            for (int i = 0; i < rlist.Count(); i++)
            {
                RangeStruct ee = rlist[i];
                if (r.CanUnion(ee))
                {
                    r |= ee;
                    rlist.RemoveAt(i);
                    // Steps back so that the element which slid into index i after RemoveAt is
                    // examined on the next pass.
                    i--;
                }
                if (r < ee)
                {
                    rlist.Insert(i, r);
                    return;
                }
            }
            rlist.Add(r);
        }
        public static void Union(this List<RangeStruct> rlist1, List<RangeStruct> rlist2)
        {
            for (int i = 0; i < rlist2.Count(); i++)
            {
                Union(rlist1, rlist2[i]);
            }
        }
    }


    public class RangeEqualityComparer : IEqualityComparer<Range>
    {
        public bool Equals(Range x, Range y)
        {
            // The same reference, including both arguments being null, counts as equal before the
            // null check runs.
            if ((object)x == (object)y) return true;
            if (x == null || y == null) return false;
            if (x.Begin == y.Begin && x.End == y.End)
            {                
                return true;
            }
            return false;
        }

        public int GetHashCode(Range obj)
        {
            var result = obj.Begin.GetHashCode();
            var result2 = obj.End.GetHashCode();
            if (result != result2)
                result ^= result2;

            return result;
        }
    }

    public static class EListRange
    {
        public static void Union(this List<Range> rlist, Range r)
        {
            for (int i = 0; i < rlist.Count(); i++)
            {
                Range ee = rlist[i];
                if (r.CanUnion(ee))
                {
                    r |= ee;
                    rlist.RemoveAt(i);
                    i--;
                }
                if (r < ee)
                {
                    rlist.Insert(i, r);
                    return;
                }
            }
            rlist.Add(r);
        }
        public static void Union(this List<Range> rlist1, List<Range> rlist2)
        {
            for (int i = 0; i < rlist2.Count(); i++)
            {
                Union(rlist1, rlist2[i]);
            }
        }
    }

    public class RangeFEqualityComparer : IEqualityComparer<RangeF>
    {
        public bool Equals(RangeF x, RangeF y)
        {
            if ((object)x == (object)y) return true;
            if (x == null || y == null) return false;
            if (x.Begin == y.Begin && x.End == y.End)
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(RangeF obj)
        {
            var result = obj.Begin.GetHashCode();
            var result2 = obj.End.GetHashCode();
            if (result != result2)
                result ^= result2;

            return result;
        }
    }

    public static class EListRangeF
    {
        public static void Union(this List<RangeF> rlist, RangeF r)
        {
            for (int i = 0; i < rlist.Count(); i++)
            {
                RangeF ee = rlist[i];
                // Here the ordering test comes before the merge test, so after a merge the grown r
                // is compared with the next element on the following pass.
                if (r < ee)
                {
                    rlist.Insert(i, r);
                    return;
                }
                if (r.CanUnion(ee))
                {
                    r |= ee;
                    rlist.RemoveAt(i);
                    i--;
                }
            }
            rlist.Add(r);
        }
        public static void Union(this List<RangeF> rlist1, List<RangeF> rlist2)
        {
            for (int i = 0; i < rlist2.Count(); i++)
            {
                Union(rlist1, rlist2[i]);
            }
        }
    }
}
