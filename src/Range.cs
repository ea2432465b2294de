/*
 * Holds an inclusive integer interval whose Begin and End setters also announce the derived Mid,
 * Width and IsValid values, so bound views refresh together. The set logic is built on Contain:
 * HasIntersection tests each range's endpoints with it, CanUnion adds the one-step adjacency case,
 * and the | and & operators build hull and overlap ranges. ToBytes and TryParse share one
 * eight-byte layout of Begin then End. The static constructor registers the type with
 * SaveToXmlHepler, and GetSavePropertyNames names the members that are saved.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Misc
{
    public class Range : INotifyPropertyChanged, ISaveToXml
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int begin = MyBase.NULL_VALUE;
        public int Begin
        {
            get { return begin; }
            set
            {
                // The equality check skips notifications when nothing changes. Otherwise the field
                // is written before any event fires, so handlers read the new bound, and Mid,
                // Width and IsValid are announced even if their values stay the same.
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
        private int end = MyBase.NULL_VALUE;
        public int End
        {
            get { return end; }
            set
            {
                // Mirrors the Begin setter, so changing both bounds raises two rounds of four
                // notifications.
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
        public int Mid
        {
            get
            {
                if (IsValid)
                {
                    // Integer division truncates toward zero: [3,8] gives 11/2 = 5, and [-3,0]
                    // gives -3/2 = -1.
                    return (End + Begin) / 2;
                }
                return MyBase.NULL_VALUE;
            }
        }
        [JsonIgnore]
        public int Width
        {
            get
            {
                if (IsValid)
                {
                    // Both bounds count, so [3,8] has width 6 and [5,5] has width 1. Order is not
                    // checked, so [5,3] gives -1.
                    return End - Begin + 1;
                }
                return MyBase.NULL_VALUE;
            }
        }
        [JsonIgnore]
        public bool IsValid
        {
            get
            {
                // Each bound is judged alone by MyBase.ISVALIDATA, so a Begin greater than End
                // still counts as valid.
                if (MyBase.ISVALIDATA(Begin) && MyBase.ISVALIDATA(End))
                {
                    return true;
                }
                return false;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        static Range()
        {
            // Runs once, before the first instance is made or a static member is used, so the type
            // is registered with SaveToXmlHepler before any Range exists.
            SaveToXmlHepler.Regist(typeof(Range));
        }
        public Range(RangeStruct rangeStruct)
        {
            // The field initializers have already set both bounds. No handler can be attached yet,
            // so the events raised by these setters reach no one.
            this.Begin = rangeStruct.Begin;
            this.End = rangeStruct.End;
        }
        public RangeStruct ToStruct()
        {
            return new RangeStruct(this.Begin, End);
        }
        public Range()
        {
            this.Reset();
        }
        public bool Contain(Range r)
        {
            // Inclusive on both ends and with no validity check: [1,10] contains [1,10] and [3,4],
            // but not [0,4].
            if (Begin <= r.Begin && r.End <= End)
            {
                return true;
            }
            return false;
        }
        public bool Contain(int p)
        {
            // Both ends count: [3,8] contains 3 and 8 but not 9.
            if (Begin <= p && p <= End)
            {
                return true;
            }
            return false;
        }
        public void Move(int offset)
        {
            // The bounds move one at a time, so handlers fired by the first line see Begin shifted
            // while End is not, and Width is briefly off by the offset.
            Begin += offset;
            End += offset;
        }
        public void Reset()
        {
            Begin = MyBase.NULL_VALUE;
            End = MyBase.NULL_VALUE;
        }
        /// <summary>
        /// 返回4+4位的两个int值
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            // BitConverter writes each int as four bytes in the machine's byte order, so the
            // result is always eight bytes: Begin in bytes 0 to 3 and End in bytes 4 to 7.
            List<byte> buffer = new List<byte>();
            buffer.AddRange(BitConverter.GetBytes(Begin));
            buffer.AddRange(BitConverter.GetBytes(End));
            return buffer.ToArray();
        }
        public bool TryParse(byte[] value, int offset)
        {
            // Needs eight bytes from offset onward. With a 10-byte array, offset 2 passes and
            // offset 3 returns false, leaving both bounds unchanged.
            if (value.Length - offset < 8)
            {
                return false;
            }
            else
            {
                // Reads back the layout ToBytes writes, so the writer and the reader must share
                // byte order.
                this.Begin = BitConverter.ToInt32(value, offset);
                this.End = BitConverter.ToInt32(value, offset + 4);
                return true;
            }
        }
        public static Range operator |(Range a, Range b)
        {
            Range ret = new Range();
            // Takes the smaller Begin and the larger End, the hull of both: [1,3] | [10,12] gives
            // [1,12] with the gap included, so CanUnion is the test for a gap-free result.
            ret.Begin = a.Begin < b.Begin ? a.Begin : b.Begin;
            ret.End = a.End > b.End ? a.End : b.End;
            return ret;
        }
        public static Range operator &(Range a, Range b)
        {
            Range ret = new Range();
            // The overlap is the larger Begin and the smaller End: [1,5] & [3,8] gives [3,5].
            // [1,3] & [5,8] gives Begin 5 over End 3, which the check below turns into a freshly
            // reset range.
            ret.Begin = a.Begin > b.Begin ? a.Begin : b.Begin;
            ret.End = a.End < b.End ? a.End : b.End;
            if (ret.End < ret.Begin)
            {
                return new Range();
            }
            else
            {
                return ret;
            }
        }
        public static bool operator <(Range a, Range b)
        {
            // Strictly before: ranges that touch or overlap are neither less nor greater. [1,3] <
            // [4,6] is true, but [1,4] and [4,6] compare false both ways.
            if (a.End < b.Begin)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool operator >(Range a, Range b)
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
        public static bool operator <(int p, Range r)
        {
            // A point is less than a range only when it lies before Begin, and greater only when
            // it lies after End, so a point inside gives false both ways.
            if (p < r.Begin)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool operator >(int p, Range r)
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
        public static bool operator <(Range r, int p)
        {
            // With the range on the left, r < p means the whole range ends before p, and r > p
            // means it starts after p.
            if (r.End < p)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool operator >(Range r, int p)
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

        public bool HasIntersection(Range r)
        {
            // Testing each range's endpoints against the other covers every overlap, including
            // full containment. For [3,4] against [1,10] the first two checks fail and
            // r.Contain(Begin) succeeds.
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
        public bool CanUnion(Range r)
        {
            if (HasIntersection(r))
            {
                return true;
            }
            else if (this.End == r.Begin - 1)
            {
                return true;
            }
            else if (this.Begin == r.End + 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public void Copy(Range r)
        {
            // Goes through the setters, so this range raises its own change events.
            this.Begin = r.Begin;
            this.End = r.End;
        }
        public Range Clone()
        {
            // The copy is a new object with no subscribers, so later changes to either range do
            // not reach the other.
            var ret = new Range();
            ret.Copy(this);
            return ret;
        }
        public override string ToString()
        {
            // Prints both bounds and the width, for example [3,8]=6.
            return "[" + this.Begin.ToString() + "," + this.End.ToString() + "]=" + this.Width.ToString();
        }

        public string[] GetSavePropertyNames()
        {
            // Only the stored bounds are listed, since Mid, Width and IsValid are derived. These
            // are plain strings, so renaming a property means updating them too.
            return new[] { "Begin", "End" };

        }

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
