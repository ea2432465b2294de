/*
 * Describes the assembly that contains a chosen type. Assigning SrcType immediately reads that
 * assembly's product attribute, its version and the last write time of its file, and fills
 * Product, V and BuildTime. Until SrcType is set, those properties stay null. ToString joins them
 * as "Product v... at yyyyMMdd" and drops the "at" part when BuildTime is empty.
 */
using System;
using System.IO;
using System.Reflection;

namespace Misc
{
    public class Ver
    {
        public string Product { get; private set; }
        public string V { get; private set; }
        public string BuildTime { get; private set; }

        public Ver()
        {
        }
        /// <summary>
        /// for local type, not for system or else, project only
        /// </summary>
        private Type srcType;
        public Type SrcType
        {
            get { return srcType; }
            set { srcType = value; update(); }
        }

        private void update()
        {
            Assembly assembly = Assembly.GetAssembly(SrcType);
            AssemblyProductAttribute productInfo =
            (AssemblyProductAttribute)Attribute.GetCustomAttribute(
                assembly, typeof(AssemblyProductAttribute));
            //调用组件的公共共享类型System.Reflection.AssemblyName,Version属性
            Version version = assembly.GetName().Version;
            string ver = "v" + version.Major;
            if (version.Minor != -1)
            {
                ver += "." + version.Minor;
            }
            if (version.Build != -1)
            {
                ver += "." + version.Build;
            }
            if (version.Revision != -1)
            {
                ver += "." + version.Revision;
            }

            string location = assembly.Location;
            string buildtime;
            // An assembly without a file location, such as one loaded from bytes, gets an empty
            // BuildTime.
            if (!string.IsNullOrEmpty(location))
            {
                buildtime = File.GetLastWriteTime(location).ToString("yyyyMMdd");
            }
            else
            {
                buildtime = "";
            }

            Product = productInfo.Product;
            V = ver;
            BuildTime = buildtime;
        }
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(BuildTime))
            {
                return Product + " " + V + " at " + BuildTime;
            }
            else
            {
                return Product + " " + V;
            }
        }
    }
}
