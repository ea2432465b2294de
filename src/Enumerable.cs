/*
 * Statistical helpers over sequences: sample standard deviation, process capability index,
 * fixed-width histograms, NaN-skipping averages and a moving-average smoother. The double
 * overloads drop NaN values first and forward to the generic versions with an identity selector.
 * The generic methods enumerate the source several times, so a lazy source and its selector run
 * once per pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Misc
{
    public static class Enumerable
    {
        public static double Sigma<TSource>(this IEnumerable<TSource> source, Func<TSource, double> selector)
        {
            // Sample standard deviation, divided by n-1: for 2, 4, 6 the mean is 4, the squared
            // deviations sum to 8, 8/2 = 4, and the result is 2. Fewer than two values gives NaN.
            if (source.Count() < 2)
                return Double.NaN;

            double avg = source.Average(selector);
            double sum = source.Sum(s => Math.Pow(selector(s) - avg, 2));
            return Math.Sqrt(sum / (source.Count() - 1));
        }

        public static double Sigma(this IEnumerable<int> source)
        {
            return Sigma<int>(source, d => d);
        }

        public static double Sigma(this IEnumerable<double> source)
        {
            // NaN values are removed before counting, so they do not count toward the two-value
            // minimum.
            IEnumerable<double> valid = source.Where(d =>
            {
                if (double.IsNaN(d))
                    return false;
                return true;
            });

            return Sigma<double>(valid, d => d);
        }

        /// <summary>
        /// 过程过程指数
        /// </summary>
        public static double CPK<TSource>(this IEnumerable<TSource> source, Func<TSource, double> selector,double usl, double lsl)
        {
            // Fewer than two values gives -1 instead of an index.
            if (source.Count() < 2)
                return -1;

            double avg = source.Average(selector);
            // The index is the smaller margin to either limit, measured in units of 3σ: 2, 4, 6
            // with usl 10 and lsl 0 give (10-4)/6 = 1 and (4-0)/6 ≈ 0.67, so 0.67. Equal values
            // give σ 0 and infinite or NaN ratios.
            double threeSigma = source.Sigma(selector) * 3;
            double cpu = (usl - avg) / threeSigma;
            double cpl = (avg - lsl) / threeSigma;
            double Cpk = Math.Min(cpu, cpl);
            return Cpk;
        }
        public static double CPK(this IEnumerable<double> source, double usl, double lsl)
        {
            IEnumerable<double> valid = source.Where(d =>
            {
                if (double.IsNaN(d))
                    return false;
                return true;
            });

            return CPK<double>(valid, d => d, usl, lsl);
        }

        public static List<XY> GetHistogram<TSource>(this IEnumerable<TSource> source, Func<TSource, double> selector, double step)
        {
            List<XY> xylist = new List<XY>();
            foreach (var s in source)
            {
                // Each value falls into the bin at its floor multiple of step: with step 0.5, 1.3
                // lands in 1.0 and -0.2 in -0.5. Y counts the values per bin, and only bins that
                // are not empty appear.
                double x = Math.Floor(selector(s) / step) * step;
                var xy = xylist.Find(o => o.X == x);
                if (xy != null) xy.Y++;
                else
                {
                    xy = new XY(x, 1);
                    xylist.Add(xy);
                }
            }
            // Sorting uses XY.CompareTo, which orders bins by X only.
            xylist.Sort();
            return xylist;
        }

        public static List<XY> GetHistogram(this IEnumerable<double> source, double step)
        {
            IEnumerable<double> valid = source.Where(d =>
            {
                if (double.IsNaN(d))
                    return false;
                return true;
            });
            return GetHistogram<double>(valid, d => d, step);
        }

        public static double AverageNoNull(this IEnumerable<double> source)
        {
            return AverageNoNull<double>(source, d => d);
        }
        public static double AverageNoNull<TSource>(this IEnumerable<TSource> source, Func<TSource, double> selector)
        {
            // An empty source, or one whose values are all NaN, gives NaN; otherwise the result is
            // the mean of the values that are not NaN.
            if (source.Count() == 0)
                return double.NaN;

            var values = source.Select(selector);
            var valid = values.Where(d => 
            {
                if (double.IsNaN(d))
                    return false;
                return true;
            });

            if (valid.Count() == 0)
                return double.NaN;

            return valid.Average();
        }

        /// <summary>
        /// A static helper, not an extension: the same reference, including both null, is equal,
        /// and exactly one null is unequal. Otherwise it delegates to LINQ's element-by-element
        /// comparison using comparer.
        /// </summary>
        public static bool SequenceEqual<TSource>(IEnumerable<TSource> first, IEnumerable<TSource> second, IEqualityComparer<TSource> comparer)
        {
            if (object.ReferenceEquals(first, second))
            {
                return true;
            }
            else if (first == null || second == null)
            {
                return false;
            }
            else return first.SequenceEqual(second,comparer);
        }

        /// <summary>
        /// Moving average over the window i-radius..i+radius, cut off at the ends and skipping NaN:
        /// 1, NaN, 4 with radius 1 gives 1, 2.5, 4. A window with no valid value yields NaN, and a
        /// radius of 0 or less returns a plain copy.
        /// </summary>
        public static double[] Smooth(this IEnumerable<double> frame,int radius)
        {
            if(radius > 0)
            {
                double[] smoothed = new double[frame.Count()];
                for (int i = 0; i < frame.Count(); i++)
                {
                    double sum = 0;
                    int c = 0;
                    for (int j = i - radius; j <= i + radius; j++)
                    {
                        if (j >= 0 && j < frame.Count())
                        {
                            var v = frame.ElementAt(j);
                            if (!double.IsNaN(v))
                            {
                                sum += frame.ElementAt(j);
                                c++;
                            }
                        }
                    }
                    if (c > 0) smoothed[i] = sum / c;
                    else smoothed[i] = double.NaN;
                }
                return smoothed;
            }
            else
            {
                return frame.ToArray();
            }
        }
    }
}
