/*
 * Writes a console line prefixed "1." or "2." plus the current local time as DateTime.ToBinary().
 */
using System;

namespace Misc
{
    public class Debug
    {
        public static void printf(string s)
        {
            Console.WriteLine("1.(" + DateTime.Now.ToBinary().ToString() + ")" + s);
        }

        public static void printf2(string s)
        {
            Console.WriteLine("2.(" + DateTime.Now.ToBinary().ToString() + ")" + s);
        }
    }
}
