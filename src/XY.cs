/*
 * A pair of doubles used for histogram bins and points; comparison orders by X alone, so sorting
 * arranges points along X, and cloning builds an empty XY and fills it through Copy.
 */
using System;
using System.Collections.Generic;

namespace Misc
{
    public class XY : IComparable, ICloneable,ICopiable
    {
        public double X
        {
            get;set;
        }
        public double Y
        {
            get; set;
        }

        public XY(){}
        public XY(double x, double y)
        {
            X = x;
            Y = y;
        }

        public int CompareTo(object obj)
        {
            var xy = obj as XY;
            return this.X.CompareTo(xy.X);
        }

        public object Clone()
        {
            XY ret = new XY();
            ret.Copy(this);
            return ret;
        }

        public override string ToString()
        {
            return string.Format("{0},{1}",this.X,this.Y);
        }

        public void Copy(object src)
        {
            PropertiesManager.CopyTo(src, this);
        }
    }
}
