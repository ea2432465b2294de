/*
 * Static helpers for an integer sentinel that marks missing data, and for setting, clearing and
 * testing single bits in 8, 16 and 32 bit unsigned flag words.
 */
namespace Misc
{
    using System;

    public class MyBase
    {

        /// <summary>
        /// ISVALIDATA reads this field on every call, so assigning it elsewhere changes what counts
        /// as missing.
        /// </summary>
        public static int NULL_VALUE = 99999998;
        public static bool ISVALIDATA(int x)
        {
            if (x == NULL_VALUE)
                return false;
            return true;
        }
        public static bool ISVALIDATA(long x)
        {
            // The cast keeps only the low 32 bits, so 4394967294 (99999998 plus 2^32) is also
            // reported invalid.
            return ISVALIDATA((int)x);
        }

        /* MsgFlag标志位操作函数 */
        public static UInt32 BIT(int b)
        {
            // C# masks a uint shift count to its low five bits, so b = 33 gives 2, the same as b =
            // 1.
            return 1u << b;
        }
        public static UInt32 BIT(UInt16 b)
        {
            return 1u << b;
        }

        public static void SIGNBIT(ref UInt32 v, int b)
        {
            v |= 1u << b;
        }
        public static void SIGNBIT(ref UInt16 v, int b)
        {
            // The shift is done in int and then narrowed, so b = 3 sets the value 8 and bits from
            // 16 upward are dropped.
            v |= (UInt16)(1 << b);
        }
        public static void SIGNBIT(ref byte v, int b)
        {
            v |= (byte)(1 << b);
        }

        public static void CLEARBIT(ref UInt32 v, int b)
        {
            v &= ~(1u << b);
        }
        public static void CLEARBIT(ref UInt16 v, int b)
        {
            // The mask is built in 32 bits and narrowed to 16 bits before the AND, so b = 2 gives
            // the mask 0xFFFB.
            v &= (UInt16)~(1u << b);
        }
        public static void CLEARBIT(ref byte v, int b)
        {
            v &= (byte)~(1u << b);
        }

        public static bool CHECKBIT(UInt32 temps, int b)
        {
            // For example, temps = 5 and b = 2 gives true, and b = 1 gives false.
            if ((temps & BIT(b)) != 0)
                return true;
            else
                return false;
        }
    }
}
