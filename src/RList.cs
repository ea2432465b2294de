/*
 * Keeps at most CAP items. RAdd appends, counts every add in LastNo, and once Count passes CAP
 * removes and returns the oldest item, otherwise default. Index2No and No2Index convert between
 * list positions and those running add numbers.
 */
using System.Collections.Generic;
using System.Linq;

namespace Misc
{
    public class RList<T> : List<T>
    {
        public RList(int cap)
            : base(cap)
        {
            CAP = cap;
            LastNo = 0;
        }
        private int LastNo;
        private int CAP;
        public T RAdd(T dat)
        {
            T v;
            this.Add(dat);
            LastNo++;
            v = default(T);
            if (this.Count > this.CAP)
            {
                v = this.ElementAt(0);
                this.RemoveAt(0);
            }

            return v;
        }
        public T[] ToArray(int index, int count)
        {
            return GetRange(index, count).ToArray();
        }
        public int Index2No(int index)
        {
            // With CAP 3 after five adds, index 0 maps to 0 - 2 + 5 = 3 and the newest, index 2,
            // maps to 5.
            return index - (Count - 1) + LastNo;
        }
        public int No2Index(int no)
        {
            int index = no - LastNo + (Count - 1);
            return index;
        }

        public int GetLastNo()
        {
            return LastNo;
        }
    }
}
