/*
 * Models an inclusive integer span start..end and compares, intersects, resizes and subtracts such
 * spans. hasSame classifies how another span lies relative to this one, and getSame and cut build
 * their results from that classification. A span whose start is greater than its end counts as
 * empty, and cut uses such spans for missing pieces.
 */
namespace Misc
{
    public class DATARANGE
    {
        public enum STATE
        {
            Contain = 0,      //包含
            IsContained = 1,  //被包含
            Separate = 3,     //两者分离
            Intersect_Right = 4,  //相交，当前实例的右侧
            Intersect_Left = 5,  //相交，当前实例的左侧
        }

        public int start;
        public int end;
        /// <summary>
        /// Set only in the constructor; later edits of start or end, including those made by zoom,
        /// do not update it.
        /// </summary>
        public bool isEmpty;

        public DATARANGE(int start, int end)
        {
            this.start = start;
            this.end = end;
            if (this.start > this.end)
            {
                isEmpty = true;
            }
            else
            {
                isEmpty = false;
            }
        }

        /// <summary>
        /// With this = 10..20, dr 5..15 gives Intersect_Right, 15..25 gives Intersect_Left, 12..15
        /// gives Contain, 5..25 gives IsContained and 21..30 gives Separate; a dr that shares this
        /// start but reaches past this end gives Intersect_Left.
        /// </summary>
        public STATE hasSame(DATARANGE dr)
        {
            if (dr.start < this.start) //左侧有交集
            {
                if (dr.end < this.start)   //但未相交
                {
                    return STATE.Separate;
                }
                else if (dr.end <= this.end)  //相交
                {
                    return STATE.Intersect_Right;
                }
                else    //包含
                {
                    return STATE.IsContained;
                }
            }
            else if (dr.start <= this.end)    //右侧有交集
            {
                if (dr.end <= this.end)  //相交
                {
                    return STATE.Contain;
                }
                else
                {
                    return STATE.Intersect_Left;
                }
            }
            else    //右侧未相交
            {
                return STATE.Separate;
            }
        }

        /// <summary>
        /// Returns the overlap: for 10..20 with 5..15 it is 10..15, and with 15..25 it is 15..20.
        /// Separate yields 0..0, so the returned state must be checked before using ret.
        /// </summary>
        public STATE getSame(DATARANGE dr, out DATARANGE ret)
        {
            switch (hasSame(dr))
            {
                case STATE.Contain:
                    ret = new DATARANGE(dr.start, dr.end);
                    return STATE.Contain;
                case STATE.IsContained:
                    ret = new DATARANGE(this.start, this.end);
                    return STATE.IsContained;
                case STATE.Intersect_Left:
                    ret = new DATARANGE(dr.start, this.end);
                    return STATE.Intersect_Left;
                case STATE.Intersect_Right:
                    ret = new DATARANGE(this.start, dr.end);
                    return STATE.Intersect_Right;
                default:
                    ret = new DATARANGE(0, 0);
                    return STATE.Separate;
            }
        }

        /// <summary>
        /// Resizes to exactly range items, moving start by half the change, truncated: 10..19 with
        /// range 14 becomes 8..21, and with range 6 it becomes 12..17.
        /// </summary>
        public void zoom(int range)
        {
            int old_r = this.end - this.start + 1;
            this.start -= (range - old_r) / 2;
            this.end = start + range - 1;
        }

        /// <summary>
        /// Only end is clamped after zooming, so the span can end up shorter than range.
        /// </summary>
        public void zoom_rightLimit(int range, int rightLimit)
        {
            this.zoom(range);
            if (this.end > rightLimit)
                this.end = rightLimit;
        }

        public void zoom_leftLimit(int range, int leftLimit)
        {
            this.zoom(range);
            if (this.start < leftLimit)
                this.start = leftLimit;
        }

        /// <summary>
        /// Subtracts dr from this into at most a left and a right piece, with absent pieces set to
        /// the empty 0..-1. For 10..20 minus 12..15 the pieces are 10..11 and 16..20; minus 15..25
        /// leaves 10..14; minus 5..15 leaves 16..20 in ret02.
        /// </summary>
        public STATE cut(DATARANGE dr, out DATARANGE ret01, out DATARANGE ret02)
        {
            switch (hasSame(dr))
            {
                case STATE.Contain:
                    ret01 = new DATARANGE(this.start, dr.start - 1);
                    ret02 = new DATARANGE(dr.end + 1, this.end);
                    return STATE.Contain;
                case STATE.IsContained:
                    ret01 = new DATARANGE(0, -1);
                    ret02 = new DATARANGE(0, -1);
                    return STATE.IsContained;
                case STATE.Intersect_Left:
                    ret01 = new DATARANGE(this.start, dr.start - 1);
                    ret02 = new DATARANGE(0, -1);
                    return STATE.Intersect_Left;
                case STATE.Intersect_Right:
                    ret01 = new DATARANGE(0, -1);
                    ret02 = new DATARANGE(dr.end + 1, this.end);
                    return STATE.Intersect_Right;
                default:
                    ret01 = new DATARANGE(this.start, this.end);
                    ret02 = new DATARANGE(0, -1);
                    return STATE.Separate;
            }
        }
    }
}
