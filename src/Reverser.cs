/*
 * Orders objects of type T by a public instance property named at construction, reading that
 * property through reflection on every comparison. The two values are compared with
 * CaseInsensitiveComparer, so strings ignore case. Any direction other than ASC swaps the values
 * first, which reverses the order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Misc
{
    public class Reverser<T> : IComparer<T>
    {
        private ReverserInfo info;
        System.Type type = null;
        public Reverser(string name, ReverserInfo.Direction direction)
        {
            type = typeof(T);
            info.name = name;
            // info starts zeroed, which makes its direction ASC, so only a different direction
            // needs storing.
            if (direction != ReverserInfo.Direction.ASC)
                info.direction = direction;
        }
        #region IComparer Members

        int IComparer<T>.Compare(T t1, T t2)
        {
            // InvokeMember throws if name is not a public instance property of T.
            object input_x = type.InvokeMember(info.name,
                System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.GetProperty, null, t1, null);
            object input_y = type.InvokeMember(info.name,
                System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.GetProperty, null, t2, null);
            if (info.direction != ReverserInfo.Direction.ASC)
                Swap(ref input_x, ref input_y);

            return new CaseInsensitiveComparer().Compare(input_x, input_y);
        }

        void Swap(ref Object x, ref Object y)
        {
            Object obj = x;
            x = y;
            y = obj;
        }
        #endregion
    }
}
