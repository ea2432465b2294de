/*
 * Converts between bytes and text using the GB2312 code page, between DateTime and unsigned
 * seconds counted from 1970, and between IPEndPoint and its text form held as bytes. Parse turns
 * text into one of six numeric or bool types.
 */
using System;
using System.Text;
using System.Net;

namespace Misc
{
    public class Converter
    {
        public static string BytesToString(byte[] bytes)
        {
            return Encoding.GetEncoding("GB2312").GetString(bytes);
        }
        public static string BytesToString(byte[] bytes,int index,int count)
        {
            return Encoding.GetEncoding("GB2312").GetString(bytes, index, count);
        }

        public static byte[] StringToBytes(string str)
        {
            // Null or empty input gives null rather than an empty array.
            if (string.IsNullOrEmpty(str)) return null;
            else return Encoding.GetEncoding("GB2312").GetBytes(str);
        }

        public static string DateTimeToString(DateTime dt)
        {
            return dt.ToString();
        }

        public static uint DateTime2Time_T(DateTime dt)
        {
            // Counts seconds from 1970-01-01 with the DateTime taken as it is; the cast drops
            // fractions, so 1970-01-01 00:01:30.7 gives 90.
            TimeSpan ts = dt.Subtract(DateTime.Parse("01/01/1970"));
            return (uint)ts.TotalSeconds;
        }

        public static DateTime Time_T2DateTime(uint time_t)
        {
            return DateTime.Parse("01/01/1970").AddSeconds(time_t);
        }

        public static byte[] IPEndPoint2Bytes(IPEndPoint ep)
        {
            // Encodes ep.ToString() as GB2312, the same form the Bytes2IPEndPoint overloads decode
            // before parsing it.
            return Converter.StringToBytes(ep.ToString());
        }

        public static IPEndPoint Bytes2IPEndPoint(byte[] bytes)
        {
            var ep_str = Converter.BytesToString(bytes);
            return StringConverter.ToIPEndPoint(ep_str);
        }

        public static IPEndPoint Bytes2IPEndPoint(byte[] bytes,int index,int count)
        {
            var ep_str = Converter.BytesToString(bytes, index, count);
            return StringConverter.ToIPEndPoint(ep_str);
        }

        public static object Parse(string val,Type type)
        {
            // Each supported type uses its own Parse, which throws on text it cannot read; any
            // other type returns null.
            if (type == typeof(UInt16)) return UInt16.Parse(val);
            else if (type == typeof(UInt32)) return UInt32.Parse(val);
            else if (type == typeof(bool)) return Boolean.Parse(val);
            else if (type == typeof(short)) return Int16.Parse(val);
            else if (type == typeof(int)) return Int32.Parse(val);
            else if (type == typeof(float)) return float.Parse(val);
            return null;
        }
    }
}
