using System;
using System.Reflection;

namespace Misc
{
    public class PropertiesManager
    {
        /// <summary>
        /// Copies each public property of src that dest has under the same name and can write,
        /// except those marked [CopyIgnore].
        /// </summary>
        public static void CopyTo(object src, object dest)
        {
            foreach (PropertyInfo pi in src.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                PropertyInfo pi_d = dest.GetType().GetProperty(pi.Name, BindingFlags.Public | BindingFlags.Instance);
                if (pi_d == null || !pi_d.CanWrite || Attribute.IsDefined(pi_d, typeof(CopyIgnoreAttribute))) continue;
                pi_d.SetValue(dest, pi.GetValue(src, null), null);
            }
        }
    }
}
