/*
 * Parses text back into Size, Rectangle and IPEndPoint values, and builds a folder-style name from
 * an endpoint. Size and Rectangle use a regex to find the braced form that those types print, then
 * pull the integers out of the match in order. IPEndPoint accepts "host" or "host:port" and
 * resolves names through DNS when the text is not a literal address. Unreadable input gives
 * Size.Empty, Rectangle.Empty or null.
 */
namespace Misc
{
    using System;
    using System.Drawing;
    using System.Net;
    using System.Text.RegularExpressions;

    public class StringConverter
    {
        /// <summary>
        /// These fragments are joined into larger patterns: blank allows optional spaces around
        /// names, '=' and ',', and num matches unsigned digit runs.
        /// </summary>
        private const string blank = @"\s*";//任意数量的空白，可以没有
        private const string num = @"\d+";//一位或者多位整数

        /// <summary>
        /// 转成size 字符串格式为：{Width=853, Height=772}
        /// </summary>
        /// <param name="s">支持的格式 {Width=850, Height=202} </param>
        /// <returns></returns>
        public static Size ToSize(string s)
        {
            //{ Width = 853, Height = 772}
            string p = @"\{" + blank + "Width" + blank + "=" + blank + num + blank + "," +
                blank + "Height" + blank + "=" + blank + num + blank + @"\}";
            Regex r = new Regex(p);
            // Match searches anywhere in s, so surrounding text is ignored and only the first
            // braced form is used.
            Match m = r.Match(s);

            if (m.Success)
            {
                s = m.Value;

                // Rescanning just the matched text finds exactly two digit runs, Width then
                // Height, e.g. "853" and "772".
                r = new Regex(num);
                MatchCollection mc = r.Matches(s);
                string[] sArray = new string[mc.Count];
                for (int i = 0; i < sArray.Length; i++)
                {
                    sArray[i] = mc[i].Value;
                }
                // num allows any number of digits, so Width=99999999999 matches the pattern but
                // int.Parse throws OverflowException.
                Size size = new Size(int.Parse(sArray[0]), int.Parse(sArray[1]));
                return size;
            }
            else
            {
                return Size.Empty;
            }
        }

        /// <summary>
        /// 转成RECT 字符串格式为：{X=left,Y=top,Width=right-left,Height=bottom-top}
        /// </summary>
        /// <param name="s">{X=0, Y=0, Width=1137, Height=620}</param>
        /// <returns></returns>
        public static Rectangle ToRectangle(string s)
        {
            //{ X = 0, Y = 0, Width = 1137, Height = 620}
            string p = @"\{" + blank + "X" + blank + "=" + blank + "-?" + num + blank + "," +
                blank + "Y" + blank + "=" + blank + "-?" + num + blank + "," +
                blank + "Width" + blank + "=" + blank + num + blank + "," +
                blank + "Height" + blank + "=" + blank + num + blank + @"\}";
            Regex r = new Regex(p);
            Match m = r.Match(s);

            if (m.Success)
            {
                s = m.Value;

                // The optional minus lets X and Y be negative, so {X=-5, Y=0, Width=10, Height=20}
                // yields -5, 0, 10 and 20; Width and Height must be unsigned to match.
                r = new Regex("-?" + num);
                MatchCollection mc = r.Matches(s);
                string[] sArray = new string[mc.Count];
                for (int i = 0; i < sArray.Length; i++)
                {
                    sArray[i] = mc[i].Value;
                }
                // The four numbers appear in the order x, y, width, height, which is the
                // constructor's order.
                Rectangle rect = new Rectangle(int.Parse(sArray[0]), int.Parse(sArray[1]), int.Parse(sArray[2]), int.Parse(sArray[3]));
                return rect;
            }
            else
            {
                return Rectangle.Empty;
            }
        }

        public static System.Net.IPEndPoint ToIPEndPoint(string hostNameOrAddress)
        {
            // Null or empty text returns null without any parsing or DNS lookup.
            if (string.IsNullOrEmpty(hostNameOrAddress)) return null;

            // Empty pieces are dropped, so ":80" counts as one part, and "fe80::1:2" splits into
            // three parts and returns null.
            string[] s = hostNameOrAddress.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (s.Length == 1)
            {
                IPAddress ip;
                // When the text has no port, the port 20006 is used.
                int port = 20006;
                try
                {
                    // A literal address is tried first, and only if parsing throws is the text
                    // looked up as a host name in DNS, which can block on the network.
                    ip = System.Net.IPAddress.Parse(s[0]);
                }
                catch
                {
                    try
                    {
                        IPAddress[] ips = Dns.GetHostEntry(s[0]).AddressList;
                        // With several addresses the first IPv4 one is preferred, otherwise the
                        // first of any family; an empty list makes ips[0] throw, which the catch
                        // turns into null.
                        if (ips.Length == 1)
                            ip = ips[0];
                        else
                            ip = Array.Find(ips, a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ?? ips[0];
                    }
                    catch
                    {
                        return null;
                    }
                }
                return new IPEndPoint(ip, port);
            }
            else if (s.Length == 2)
            {
                IPAddress ip;
                int port;

                try
                {
                    // The port is parsed before the host, so "host:abc" returns null without a DNS
                    // lookup. int.Parse accepts 70000, but the IPEndPoint constructor below then
                    // throws ArgumentOutOfRangeException outside any try.
                    port = int.Parse(s[1]);
                }
                catch
                {
                    return null;
                }
                try
                {
                    ip = System.Net.IPAddress.Parse(s[0]);
                }
                catch
                {
                    try
                    {
                        IPAddress[] ips = Dns.GetHostEntry(s[0]).AddressList;
                        if (ips.Length == 1)
                            ip = ips[0];
                        else
                            ip = Array.Find(ips, a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ?? ips[0];
                    }
                    catch
                    {
                        return null;
                    }
                }
                return new IPEndPoint(ip, port);
            }
            else return null;
        }

        public static string IPEndPoint2DirectoryName(IPEndPoint ipep)
        {
            return ipep.Address.ToString() + "_" + ipep.Port.ToString();
        }
    }
}
