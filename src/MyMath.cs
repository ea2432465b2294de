/*
 * Statistics and resampling helpers for int and double sequences that skip invalid samples: int
 * values that MyBase.ISVALIDATA rejects and double NaN values. Each whole-sequence overload
 * forwards to a ranged overload with first 0 and last Count()-1. Sigma builds on Avg,
 * AvgNoDirection reorders its bounds and calls Avg, and the int Correl overloads call the private
 * Relevency methods. For an empty or all-invalid range, Max, Min and Avg return MyBase.NULL_VALUE
 * for ints and NaN for doubles. Map treats a sequence as circular and moves elements by index
 * anchors, either rotating it or stretching segments with linear interpolation.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Misc
{
    public partial class MyMath
    {
        /// <summary>
        /// 补足数据到指定间隔的倍数个
        /// </summary>
        public static int ROUNDUP2(int x, int interval)
        {
            // interval must be nonzero, since % by zero throws DivideByZeroException. With x=13
            // and interval=8, r=5 and the result is 13+3=16; an exact multiple such as 16 comes
            // back unchanged.
            int r = x % interval;
            if (r != 0) x += interval - r;
            return x;
        }
        public static int Max(IEnumerable<int> buf)
        {
            // An empty buf gives last = -1, so the ranged overload runs no iterations and returns
            // its empty marker.
            return Max(buf, 0, buf.Count() - 1);

        }
        public static double Max(IEnumerable<double> buf)
        {
            return Max(buf, 0, buf.Count() - 1);

        }
        /// <summary>
        /// Scans first..last inclusive. ret takes the first element that ISVALIDATA accepts and
        /// then keeps the larger value. Indices are not clamped, so the range must lie inside buf
        /// or ElementAt throws ArgumentOutOfRangeException.
        /// </summary>
        public static int Max(IEnumerable<int> buf, int first, int last)
        {
            int ret = MyBase.NULL_VALUE;
            for (int i = first; i <= last; i++)
            {
                if (MyBase.ISVALIDATA(buf.ElementAt(i)))
                {
                    // NULL_VALUE here means no valid element has been seen yet; if none is found,
                    // it is also the result.
                    if (ret == MyBase.NULL_VALUE)
                        ret = buf.ElementAt(i);
                    else if (ret < buf.ElementAt(i))
                        ret = buf.ElementAt(i);
                }
            }
            return ret;
        }

        public static double Max(IEnumerable<double> buf, int first, int last)
        {
            // NaN means both "nothing seen yet" and the result for a range with no numbers. {NaN,
            // 3, 7, NaN} over 0..3 gives 7.
            double ret = double.NaN;
            for (int i = first; i <= last; i++)
            {
                if (!double.IsNaN(buf.ElementAt(i)))
                {
                    if (double.IsNaN(ret))
                        ret = buf.ElementAt(i);
                    else if (ret < buf.ElementAt(i))
                        ret = buf.ElementAt(i);
                }
            }
            return ret;
        }

        public static int Min(IEnumerable<int> buf)
        {
            return Min(buf, 0, buf.Count() - 1);

        }
        public static double Min(IEnumerable<double> buf)
        {
            return Min(buf, 0, buf.Count() - 1);

        }
        /// <summary>
        /// Same as the int Max with the comparison flipped, and the same rule that the range must
        /// lie inside buf.
        /// </summary>
        public static int Min(IEnumerable<int> buf, int first, int last)
        {
            int ret = MyBase.NULL_VALUE;
            for (int i = first; i <= last; i++)
            {
                if (MyBase.ISVALIDATA(buf.ElementAt(i)))
                {
                    if (ret == MyBase.NULL_VALUE)
                        ret = buf.ElementAt(i);
                    else if (ret > buf.ElementAt(i))
                        ret = buf.ElementAt(i);
                }
            }
            return ret;
        }
        public static double Min(IEnumerable<double> buf, int first, int last)
        {
            // {5, NaN, 2} over 0..2 skips the NaN and gives 2; an all-NaN or empty range gives
            // NaN.
            double ret = double.NaN;
            for (int i = first; i <= last; i++)
            {
                if (!double.IsNaN(buf.ElementAt(i)))
                {
                    if (double.IsNaN(ret))
                        ret = buf.ElementAt(i);
                    else if (ret > buf.ElementAt(i))
                        ret = buf.ElementAt(i);
                }
            }
            return ret;
        }
        public static int Avg(IEnumerable<int> buf)
        {
            return Avg(buf, 0, buf.Count() - 1);
        }
        public static double Avg(IEnumerable<double> buf)
        {
            return Avg(buf, 0, buf.Count() - 1);
        }

        /// <summary>
        /// Unlike Max and Min, this skips indices outside 0..Count()-1 instead of reading them, so
        /// a range that overruns buf averages only its in-bounds part. The int sum is divided with
        /// truncation: {1, 2, 2} gives 5/3 = 1.
        /// </summary>
        public static int Avg(IEnumerable<int> buf, int first, int last)
        {
            int sum = 0;
            int n = 0;
            for (int i = first; i <= last; i++)
            {
                if (i >= 0 && i < buf.Count())
                {
                    if (MyBase.ISVALIDATA(buf.ElementAt(i)))
                    {
                        sum += buf.ElementAt(i);
                        n++;
                    }
                }
            }
            // Returns NULL_VALUE instead of dividing by zero when no element was valid.
            if (n != 0)
                return sum / n;
            else
                return MyBase.NULL_VALUE;
        }

        /// <summary>
        /// {2, NaN, 5} over 0..2 gives 7/2 = 3.5. Over -1..1, index -1 is skipped and index 1 is
        /// NaN, so the result is 2.
        /// </summary>
        public static double Avg(IEnumerable<double> buf, int first, int last)
        {
            double sum = 0;
            int n = 0;
            for (int i = first; i <= last; i++)
            {
                if (i >= 0 && i < buf.Count())
                {
                    if (!double.IsNaN(buf.ElementAt(i)))
                    {
                        sum += buf.ElementAt(i);
                        n++;
                    }
                }
            }
            if (n != 0)
                return sum / n;
            else
                return double.NaN;
        }

        /// <summary>
        /// 求均值，不考虑方向
        /// </summary>
        public static int AvgNoDirection(IEnumerable<int> buf, int first, int last)
        {
            // The swap lets a high-to-low range such as (9, 3) average the same elements as (3,
            // 9). Passed straight to Avg, it would run no iterations and return NULL_VALUE.
            if (first > last)
            {
                int tmp = first;
                first = last;
                last = tmp;
            }
            return Avg(buf, first, last);
        }
        /// <summary>
        /// Sample standard deviation with divisor n-1, taken around the truncated integer mean from
        /// Avg; the result is also truncated to int.
        /// </summary>
        public static int Sigma(IEnumerable<int> buf, int first, int last)
        {
            int avg = Avg(buf, first, last);
            if (!MyBase.ISVALIDATA(avg))
            {
                return MyBase.NULL_VALUE;
            }
            else
            {
                double sum = 0;
                int n = 0;
                // This loop has no bounds check, unlike Avg, so first..last must lie inside buf.
                for (int i = first; i <= last; i++)
                {
                    if (MyBase.ISVALIDATA(buf.ElementAt(i)))
                    {
                        // Casting the first difference to double makes the product a double, so
                        // large deviations do not overflow int multiplication.
                        sum += (double)(buf.ElementAt(i) - avg) * (buf.ElementAt(i) - avg);
                        n++;
                    }
                }
                // Fewer than three valid samples give 0. For {2, 4, 6}: the mean is 4, squared
                // deviations sum to 8, 8/2 = 4, and the square root is 2.
                if (n >= 3)
                    return (int)Math.Sqrt(sum / (n - 1));
                else
                    return 0;
            }
        }

        public static double Sigma(IEnumerable<double> buf, int first, int last)
        {
            // Same steps as the int Sigma without truncation. {1, 2, 3, 4} has mean 2.5 and
            // squared deviations summing to 5; 5/3 ≈ 1.667, giving about 1.291.
            double avg = Avg(buf, first, last);
            if (double.IsNaN(avg))
            {
                return double.NaN;
            }
            else
            {
                double sum = 0;
                int n = 0;
                for (int i = first; i <= last; i++)
                {
                    if (!double.IsNaN(buf.ElementAt(i)))
                    {
                        sum += (buf.ElementAt(i) - avg) * (buf.ElementAt(i) - avg);
                        n++;
                    }
                }
                // Below three non-NaN samples this returns 0, not NaN.
                if (n >= 3)
                    return Math.Sqrt(sum / (n - 1));
                else
                    return 0;
            }
        }


        public static int Sigma(IEnumerable<int> buf)
        {
            return Sigma(buf, 0, buf.Count() - 1);
        }


        /// <summary>
        /// Takes len from x.Count() with zero offsets, so y must have at least as many elements as
        /// x.
        /// </summary>
        private static double Relevency(IEnumerable<int> x, IEnumerable<int> y)
        {
            return Relevency(x, 0, y, 0, x.Count());
        }

        /// <summary>
        /// Pearson correlation over len aligned pairs x[x_offset + i] and y[y_offset + i], using
        /// only pairs where both values pass ISVALIDATA. Sums are kept in double so products of
        /// ints cannot overflow.
        /// </summary>
        private static double Relevency(IEnumerable<int> x, int x_offset, IEnumerable<int> y, int y_offset, int len)
        {
            double sum_x = 0, sum_y = 0, sum_x2 = 0, sum_y2 = 0, sum_xy = 0;
            int n = 0;
            for (int i = 0; i < len; i++)
            {
                int xi = i + x_offset;
                int yi = i + y_offset;
                if (MyBase.ISVALIDATA(x.ElementAt(xi)) && MyBase.ISVALIDATA(y.ElementAt(yi)))
                {
                    sum_x += x.ElementAt(xi);
                    sum_y += y.ElementAt(yi);
                    sum_x2 += (double)x.ElementAt(xi) * x.ElementAt(xi);
                    sum_y2 += (double)y.ElementAt(yi) * y.ElementAt(yi);
                    sum_xy += (double)x.ElementAt(xi) * y.ElementAt(yi);
                    n++;
                }
            }
            // Returns 0 rather than NaN when there is no usable pair.
            if (n > 0)
            {
                // For x {1, 2, 3} and y {2, 4, 6}: n=3, Σx=6, Σy=12, Σx²=14, Σy²=56, Σxy=28. The
                // upside is 84-72 = 12, the downsides are √6 and √24, and 12/√6/√24 = 12/12 = 1.
                double upside = n * sum_xy - sum_x * sum_y;
                double downside1 = Math.Sqrt(n * sum_x2 - sum_x * sum_x);
                double downside2 = Math.Sqrt(n * sum_y2 - sum_y * sum_y);
                double correl = upside / downside1 / downside2;
                return correl;
            }
            else
                return 0;
        }
        public static double Correl(IEnumerable<double> x, IEnumerable<double> y)
        {
            return Correl(x, 0, y, 0, x.Count());
        }
        /// <summary>
        /// Same Pearson computation as Relevency, with NaN as the skip marker; each pair is read
        /// once into vx and vy. Offsets plus len must stay inside both sequences.
        /// </summary>
        public static double Correl(IEnumerable<double> x, int x_offset, IEnumerable<double> y, int y_offset, int len)
        {
            double sum_x = 0, sum_y = 0, sum_x2 = 0, sum_y2 = 0, sum_xy = 0;
            int n = 0;
            for (int i = 0; i < len; i++)
            {
                int xi = i + x_offset;
                int yi = i + y_offset;
                double vx = x.ElementAt(xi);
                double vy = y.ElementAt(yi);
                if (!double.IsNaN(vx) && !double.IsNaN(vy))
                {
                    sum_x += vx;
                    sum_y += vy;
                    sum_x2 += vx * vx;
                    sum_y2 += vy * vy;
                    sum_xy += vx * vy;
                    n++;
                }
            }
            if (n > 0)
            {
                double upside = n * sum_xy - sum_x * sum_y;
                double downside1 = Math.Sqrt(n * sum_x2 - sum_x * sum_x);
                double downside2 = Math.Sqrt(n * sum_y2 - sum_y * sum_y);
                double correl = upside / downside1 / downside2;
                return correl;
            }
            else
                return 0;
        }

        /// <summary>
        /// The int Correl overloads forward to the private Relevency methods, so they share its
        /// validity rules and its 0 result when no pair is usable.
        /// </summary>
        public static double Correl(IEnumerable<int> x, IEnumerable<int> y)
        {
            return Relevency(x, y);
        }

        public static double Correl(IEnumerable<int> x, int x_offset, IEnumerable<int> y, int y_offset, int len)
        {
            return Relevency(x, x_offset, y, y_offset, len);
        }
        /// <summary>
        /// Least-squares fit of y = a·x + b over index-aligned pairs where both values pass
        /// ISVALIDATA; a is the slope and b the intercept. Sequences of different lengths throw
        /// before any summing.
        /// </summary>
        public static void Linest(IEnumerable<int> y, IEnumerable<int> x, out double a, out double b)
        {
            if (y.Count() != x.Count())
            {
                throw new Exception("Linest() 参数异常 (y.Length=" + y.Count().ToString()
                    + ") != (x.Length=" + x.Count().ToString() + ")");
            }
            double sum_x = 0, sum_y = 0, sum_x2 = 0, sum_xy = 0;
            int n = y.Count();
            int real_n = 0;
            for (int i = 0; i < n; i++)
            {
                if (MyBase.ISVALIDATA(x.ElementAt(i)) && MyBase.ISVALIDATA(y.ElementAt(i)))
                {
                    sum_xy += (double)y.ElementAt(i) * x.ElementAt(i);
                    sum_x2 += (double)x.ElementAt(i) * x.ElementAt(i);
                    sum_x += x.ElementAt(i);
                    sum_y += y.ElementAt(i);
                    real_n++;
                }
            }
            // With fewer than two valid pairs, returns the identity line a = 1, b = 0. For x {1,
            // 2, 3} and y {3, 5, 7}: Σx=6, Σy=15, Σx²=14, Σxy=34, so a = (102-90)/(42-36) = 2 and
            // b = 5 - 2·2 = 1.
            if (real_n > 1)
            {
                a = (real_n * sum_xy - sum_x * sum_y) / (real_n * sum_x2 - sum_x * sum_x);
                b = sum_y / real_n - a * sum_x / real_n;
            }
            else
            {
                a = 1;
                b = 0;
            }
        }

        /// <summary>
        /// Same fit as the int overload, dropping any pair in which x or y is NaN.
        /// </summary>
        public static void Linest(IEnumerable<double> y, IEnumerable<double> x, out double a, out double b)
        {
            if (y.Count() != x.Count())
            {
                throw new Exception("Linest() 参数异常 (y.Length=" + y.Count().ToString()
                    + ") != (x.Length=" + x.Count().ToString() + ")");
            }
            double sum_x = 0, sum_y = 0, sum_x2 = 0, sum_xy = 0;
            int n = y.Count();
            int real_n = 0;
            for (int i = 0; i < n; i++)
            {
                if (!(double.IsNaN(x.ElementAt(i)) || double.IsNaN(y.ElementAt(i))))
                {
                    sum_xy += y.ElementAt(i) * x.ElementAt(i);
                    sum_x2 += x.ElementAt(i) * x.ElementAt(i);
                    sum_x += x.ElementAt(i);
                    sum_y += y.ElementAt(i);
                    real_n++;
                }
            }
            if (real_n > 1)
            {
                a = (real_n * sum_xy - sum_x * sum_y) / (real_n * sum_x2 - sum_x * sum_x);
                b = sum_y / real_n - a * sum_x / real_n;
            }
            else
            {
                a = 1;
                b = 0;
            }
        }

        /// <summary>
        /// Map int type
        /// </summary>
        public static int[] Map(IEnumerable<int> data, Dictionary<int, int> map)
        {
            // A null or empty map returns a copy of data. Otherwise keys act as source indices and
            // values as destination indices on a circular sequence of data.Count() elements.
            if (map == null || map.Count() == 0) return data.ToArray();

            int[] output = new int[data.Count()];
            // One anchor rotates the whole sequence so that data[key] lands at output[value]. With
            // 5 elements and map {1→3}, output[3] = data[1] and output[0] = data[1-3+0+5] =
            // data[3]. The index wraps only once, so both indices must lie in 0..Count()-1.
            if (map.Count() == 1)
            {
                int org_ix = map.Keys.ElementAt(0);
                int nxt_ix = map[org_ix];
                for (int i = 0; i < data.Count(); i++)
                {
                    int match_ix = org_ix - nxt_ix + i;
                    if (match_ix >= data.Count())
                        match_ix -= data.Count();
                    else if (match_ix < 0)
                        match_ix += data.Count();
                    output[i] = data.ElementAt(match_ix);
                }
            }
            else
            {
                // Several anchors split the circle into segments, taken in the order map.Keys
                // enumerates them, with the last anchor paired back to the first. Each segment
                // fills destinations from its value up to the next anchor's value and reads source
                // positions spread evenly from its key toward the next key. Output slots that no
                // segment reaches keep the array default 0.
                for (int i = 0; i < map.Count(); i++)
                {
                    int org_ix = map.Keys.ElementAt(i);
                    int next_ix = map[org_ix];
                    int next_part_i = i + 1;
                    if (next_part_i >= map.Count())
                        next_part_i = 0;

                    int next_part_ix = map.Keys.ElementAt(next_part_i);
                    int next_part_next_ix = map[next_part_ix];
                    // range counts destination slots and len counts source slots, both measured
                    // forward around the circle.
                    int range = next_part_next_ix - next_ix;
                    if (range < 0)
                        range += data.Count();
                    int len = next_part_ix - org_ix;
                    if (len < 0) len += data.Count();
                    // With 10 elements and map {0→0, 4→2}, the second segment has range 0-2+10 =
                    // 8, len 0-4+10 = 6 and step 0.75, so output[3] reads source position 4.75.
                    double step = 1.0 * len / range;
                    for (int j = 0; j < range; j++)
                    {
                        int ix = j + next_ix;
                        //ix 修正
                        if (ix >= data.Count()) ix -= data.Count();

                        //查找的实际存储索引
                        double fm_ix = j * step + org_ix;//find ix
                        // An integral position copies one element; a fractional one blends its two
                        // neighbours.
                        int ceil = (int)Math.Ceiling(fm_ix);
                        int floor = (int)fm_ix;

                        if (floor == ceil)
                        {
                            int mix = floor;
                            if (mix >= data.Count())
                                mix -= data.Count();
                            output[ix] = data.ElementAt(mix);
                        }
                        else
                        {
                            int mix_f = floor;
                            if (mix_f >= data.Count())
                                mix_f -= data.Count();

                            int mix_c = ceil;
                            if (mix_c >= data.Count())
                                mix_c -= data.Count();
                            // Linear interpolation weighted by the fractional part: position 4.75
                            // gives 0.75·data[5] + 0.25·data[4], truncated to int. If only one
                            // neighbour is valid it is copied; if neither is valid, NULL_VALUE is
                            // stored.
                            if (MyBase.ISVALIDATA(data.ElementAt(mix_c)) &&
                                MyBase.ISVALIDATA(data.ElementAt(mix_f)))
                            {
                                output[ix] =
                                (int)(data.ElementAt(mix_c) * (fm_ix - floor) + data.ElementAt(mix_f) * (ceil - fm_ix));
                            }
                            else if (MyBase.ISVALIDATA(data.ElementAt(mix_f)))
                            {
                                output[ix] = data.ElementAt(mix_f);
                            }
                            else if (MyBase.ISVALIDATA(data.ElementAt(mix_c)))
                            {
                                output[ix] = data.ElementAt(mix_c);
                            }
                            else
                            {
                                output[ix] = MyBase.NULL_VALUE;
                            }
                        }
                    }
                }
                return output;
            }
            // Reached from the single-anchor branch.
            return output;
        }

        /// <summary>
        /// Map double type
        /// </summary>
        public static double[] Map(IEnumerable<double> data, Dictionary<int, int> map)
        {
            // Same anchor mapping as the int overload, with NaN as the invalid marker and
            // interpolated values kept as double.
            if (map == null || map.Count() == 0) return data.ToArray();

            double[] output = new double[data.Count()];
            if (map.Count() == 1)
            {
                int org_ix = map.Keys.ElementAt(0);
                int nxt_ix = map[org_ix];
                for (int i = 0; i < data.Count(); i++)
                {
                    int match_ix = org_ix - nxt_ix + i;
                    if (match_ix >= data.Count())
                        match_ix -= data.Count();
                    else if (match_ix < 0)
                        match_ix += data.Count();
                    output[i] = data.ElementAt(match_ix);
                }
            }
            else
            {
                for (int i = 0; i < map.Count(); i++)
                {
                    int org_ix = map.Keys.ElementAt(i);
                    int next_ix = map[org_ix];
                    int next_part_i = i + 1;
                    if (next_part_i >= map.Count())
                        next_part_i = 0;

                    int next_part_ix = map.Keys.ElementAt(next_part_i);
                    int next_part_next_ix = map[next_part_ix];
                    int range = next_part_next_ix - next_ix;
                    if (range < 0)
                        range += data.Count();
                    int len = next_part_ix - org_ix;
                    if (len < 0) len += data.Count();
                    double step = 1.0 * len / range;
                    for (int j = 0; j < range; j++)
                    {
                        int ix = j + next_ix;
                        //ix 修正
                        if (ix >= data.Count()) ix -= data.Count();

                        //查找的实际存储索引
                        double fm_ix = j * step + org_ix;//find ix
                        int ceil = (int)Math.Ceiling(fm_ix);
                        int floor = (int)fm_ix;

                        if (floor == ceil)
                        {
                            int mix = floor;
                            if (mix >= data.Count())
                                mix -= data.Count();
                            output[ix] = data.ElementAt(mix);
                        }
                        else
                        {
                            int mix_f = floor;
                            if (mix_f >= data.Count())
                                mix_f -= data.Count();

                            int mix_c = ceil;
                            if (mix_c >= data.Count())
                                mix_c -= data.Count();
                            if (!double.IsNaN(data.ElementAt(mix_c)) &&
                                !double.IsNaN(data.ElementAt(mix_f)))
                            {
                                // Nothing is truncated here: 0.75·data[5] + 0.25·data[4] stays
                                // fractional. A NaN neighbour is replaced by the other one, and
                                // two NaNs give NaN.
                                output[ix] =
                                data.ElementAt(mix_c) * (fm_ix - floor) + data.ElementAt(mix_f) * (ceil - fm_ix);
                            }
                            else if (!double.IsNaN(data.ElementAt(mix_f)))
                            {
                                output[ix] = data.ElementAt(mix_f);
                            }
                            else if (!double.IsNaN(data.ElementAt(mix_c)))
                            {
                                output[ix] = data.ElementAt(mix_c);
                            }
                            else
                            {
                                output[ix] = double.NaN;
                            }
                        }
                    }
                }
                return output;
            }
            return output;
        }

    }
}
