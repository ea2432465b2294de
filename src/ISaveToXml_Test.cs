/*
 * Builds a sample object with an int property, a list and an array exposed without setters, and an
 * enum field, then writes it to an XML file with SaveToXmlHepler.Save and reads the file back into
 * the same instance with SaveToXmlHepler.Load.
 */
namespace Misc
{
    using System.Collections.Generic;

    /// <summary>
    /// 定义属性或字段
    /// </summary>
    public class ISaveToXml_Test
    {
        /// <summary>
        /// 使用Property
        /// </summary>
        public int A { get; set; }

        //使用默认初始化的字段对象
        public List<int> B { get { return _B; } }
        /// <summary>
        /// The list is created with the object, so B is never null and callers fill it in place.
        /// </summary>
        private List<int> _B = new List<int>();
        //使用自己实现的字段对象
        public int[] C { get { return _C; } }
        /// <summary>
        /// C has no setter either, so its three elements are changed in place, e.g. C[1] goes from
        /// 0 to 10.
        /// </summary>
        private int[] _C = { 0, 0, 2 };
        //使用枚举
        public Sex Sex;
        /// <summary>
        /// Runs one round trip on a fixed path: it fills A, Sex and B, sets C[1] to 10, saves, sets
        /// C[1] to 3, then loads.
        /// </summary>
        public static void Main()
        {
            ISaveToXml_Test stx = new ISaveToXml_Test()
            {
                A = 1,
                Sex = Sex.FeMale,
            };
            //添加一条数据
            stx.B.Add(3);
            //再添加一条数据
            stx.B.Add(4);
            //对一个数字进行赋值
            stx.C[1] = 10;
            //直接添加或者赋值信息会在调用Save方法后进行存储
            SaveToXmlHepler.Save(@"D:\123.xml", stx);
            //对一个数字进行赋值
            stx.C[1] = 3;
            //使用Load方法可以取回之前存储在文件中的数据
            SaveToXmlHepler.Load(@"D:\123.xml", stx);
        }
    }
}
