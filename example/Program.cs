using System;
using System.IO;

namespace Example
{
    class Program
    {
        static void Main()
        {
            // Saves an ISaveToXml_Test to "D:\123.xml" (a plain file name in the current folder
            // outside Windows), then loads it back.
            Misc.ISaveToXml_Test.Main();
            Console.WriteLine(File.ReadAllText(@"D:\123.xml"));
        }
    }
}
