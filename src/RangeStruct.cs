/*
 * A value copy of Range's two bounds. Its ordering, hull and CanUnion go through Range, so the
 * interval rules stand in one place.
 */
namespace Misc
{
    public struct RangeStruct
    {
        public int Begin;
        public int End;

        public RangeStruct(int begin, int end)
        {
            Begin = begin;
            End = end;
        }

        public static bool operator <(RangeStruct a, RangeStruct b)
        {
            return new Range(a) < new Range(b);
        }

        public static bool operator >(RangeStruct a, RangeStruct b)
        {
            return new Range(a) > new Range(b);
        }

        public static RangeStruct operator |(RangeStruct a, RangeStruct b)
        {
            return (new Range(a) | new Range(b)).ToStruct();
        }

        public bool CanUnion(RangeStruct r)
        {
            return new Range(this).CanUnion(new Range(r));
        }
    }
}
