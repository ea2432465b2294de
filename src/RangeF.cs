/*
 * Holds a decimal interval in which NaN marks an unset bound. Its change notifications and its
 * containment, overlap, shift, copy and ordering logic work like the integer range's. Every
 * comparison with NaN is false, so an unset range contains nothing, overlaps nothing and is
 * neither before nor after anything. Width is the plain difference End - Begin, because the bounds
 * are continuous rather than counted.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Diagnostics;

namespace Misc
{
    public class RangeF : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double begin = double.NaN;
        public double Begin
        {
            get { return begin; }
            set
            {
                // When the old and new values are both NaN, begin != value is still true, so
                // assigning NaN to an unset bound raises all four notifications again.
                if (begin != value)
                {
                    begin = value;
                    RaisePropertyChanged(nameof(Mid));
                    RaisePropertyChanged(nameof(Width));
                    RaisePropertyChanged(nameof(IsValid));
                    RaisePropertyChanged(nameof(Begin));
                }
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double end = double.NaN;
        public double End
        {
            get { return end; }
            set
            {
                if (end != value)
                {
                    end = value;
                    RaisePropertyChanged(nameof(Mid));
                    RaisePropertyChanged(nameof(Width));
                    RaisePropertyChanged(nameof(IsValid));
                    RaisePropertyChanged(nameof(End));
                }
            }
        }
        [JsonIgnore]
        public double Mid
        {
            get
            {
                if (IsValid)
                {
                    // [1,4] has Mid 2.5, with no truncation.
                    return (End + Begin) / 2;
                }
                return double.NaN;
            }
        }
        [JsonIgnore]
        public double Width
        {
            get
            {
                if (IsValid)
                {
                    // There is no +1 here: [1.5,4] has width 2.5, and a single-point range has
                    // width 0.
                    return (End - Begin);
                }
                return double.NaN;
            }
        }
        [JsonIgnore]
        public bool IsValid
        {
            get
            {
                // Only NaN counts as unset. Infinities, and a Begin above End, still pass.
                if (!double.IsNaN(Begin) && !double.IsNaN(End))
                {
                    return true;
                }
                return false;
            }
        }
        public RangeF()
        {
            this.Reset();
        }
        public bool Contain(RangeF r)
        {
            // Inclusive comparisons fail whenever either side holds NaN, so an unset range neither
            // contains nor is contained by any range.
            if (Begin <= r.Begin && r.End <= End)
            {
                return true;
            }
            return false;
        }
        public bool Contain(double p)
        {
            // [1.5,4] contains 1.5 and 4.0. Any p tested against NaN bounds gives false.
            if (Begin <= p && p <= End)
            {
                return true;
            }
            return false;
        }
        public void Move(double offset)
        {
            // Adding to NaN leaves NaN, so an unset range stays unset. Handlers fired by the first
            // step see only Begin moved.
            Begin += offset;
            End += offset;
        }
        public void Reset()
        {
            Begin = double.NaN;
            End = double.NaN;
        }
        public static RangeF operator |(RangeF a, RangeF b)
        {
            RangeF ret = new RangeF();
            // Hull of both ranges: [1,2] | [5,6] gives [1,6], across the gap.
            ret.Begin = a.Begin < b.Begin ? a.Begin : b.Begin;
            ret.End = a.End > b.End ? a.End : b.End;
            return ret;
        }
        public static RangeF operator &(RangeF a, RangeF b)
        {
            RangeF ret = new RangeF();
            // [1,5] & [3,8] gives [3,5]. [1,2] & [5,6] gives Begin 5 over End 2, so a new unset
            // range is returned instead.
            ret.Begin = a.Begin > b.Begin ? a.Begin : b.Begin;
            ret.End = a.End < b.End ? a.End : b.End;
            if (ret.End < ret.Begin)
            {
                return new RangeF();
            }
            else
            {
                return ret;
            }
        }
        public static bool operator <(RangeF a, RangeF b)
        {
            // Strict ordering: [1,2] < [2.5,3] is true, while the touching ranges [1,2] and [2,3]
            // are neither less nor greater.
            if (a.End < b.Begin)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool operator >(RangeF a, RangeF b)
        {
            if (b.End < a.Begin)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool operator <(double p, RangeF r)
        {
            // A point compares less than a range only before Begin, and greater only after End.
            if (p < r.Begin)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool operator >(double p, RangeF r)
        {
            if (p > r.End)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool operator <(RangeF r, double p)
        {
            // With the range on the left, r < p means it ends before p and r > p means it starts
            // after p.
            if (r.End < p)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool operator >(RangeF r, double p)
        {
            if (r.Begin > p)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool HasIntersection(RangeF r)
        {
            // Checking each endpoint against the other covers partial overlap and full
            // containment. A single shared endpoint, such as 2 in [1,2] and [2,3], counts as
            // overlap.
            if (Contain(r.Begin))
            {
                return true;
            }
            else if (Contain(r.End))
            {
                return true;
            }
            else if (r.Contain(Begin))
            {
                return true;
            }
            else if (r.Contain(End))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool CanUnion(RangeF r)
        {
            // Continuous bounds have no one-step neighbour, and touching ranges already intersect.
            return HasIntersection(r);
        }
        public void Copy(RangeF r)
        {
            // The setters raise this range's events. NaN bounds are copied across and, because NaN
            // is unequal to itself, still notify.
            this.Begin = r.Begin;
            this.End = r.End;
        }
        public RangeF Clone()
        {
            // The new object has no subscribers and shares no state with the source.
            var ret = new RangeF();
            ret.Copy(this);
            return ret;
        }
        public override string ToString()
        {
            // Numbers are formatted with the current culture, for example [1.5,4]=2.5 where the
            // decimal separator is a point.
            return "[" + this.Begin.ToString() + "," + this.End.ToString() + "]=" + this.Width.ToString();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // Taking a local copy keeps a handler removed after the null check from leaving a null
            // delegate to call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
