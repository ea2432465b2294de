/*
 * Appends comma-separated lines of timestamp, level, topic and message to log.txt in GB2312,
 * skipping any call whose level number exceeds the static Level threshold. The static constructor
 * reads Level from the first line of logparam.txt before the class is first used, and SetLv
 * changes it and rewrites that file. Lower numbers are more severe, so Level 0 keeps only errors
 * and Level 2 keeps errors, warnings and messages.
 */
using System;
using System.Text;
using System.IO;

namespace Misc
{
    /// <summary>
    /// 日志模块.用来代替Debug.print
    /// </summary>
    public class Log
    {
        //修改该变量来达成 只输出特定级别以及以上级别（0以上都为此级别，1以上都为次级别） 在写日志时使用
        //级别说明 0  错误
        //         1 警告
        //         2 消息
        public static int Level = 0;  

        /// <summary>
        /// Level's initializer runs before this, so a missing or unreadable logparam.txt leaves the
        /// threshold at 0.
        /// </summary>
        static Log()
        { 
            // 初始化log级别
            ReadLv();
        }

        /// <summary>
        /// 仅读
        /// </summary>
        private static void ReadLv()
        {
            // Any exception, such as a missing file, is swallowed and Level keeps its value.
            try
            {
                StreamReader sr = new StreamReader("logparam.txt", System.Text.Encoding.GetEncoding("GB2312"));
                string line = sr.ReadLine();
                int new_lv = 0;
                // An empty or non-numeric first line leaves Level unchanged; any integer is
                // accepted, and a negative one would suppress every call at level 0 or above.
                if (Int32.TryParse(line, out new_lv))
                {
                    Level = new_lv;
                }
                sr.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 只写
        /// </summary>
        /// <returns></returns>
        private static bool SaveLv()
        {
            try
            {
                // Append is false, so the file is overwritten and holds only the current level.
                StreamWriter sw = new StreamWriter("logparam.txt", false, System.Text.Encoding.GetEncoding("GB2312"));
                sw.WriteLine(Level.ToString());
                sw.Flush();
                sw.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool SetLv(int level)
        {
            Log.Level = level;
            // Level is already changed in memory even if this save fails; the result reports only
            // the file write.
            return SaveLv();
        }

        /// <summary>
        /// 写日志方法(支持 String.format 方式)
        /// </summary>
        /// <param name="logClass">日志主题</param>
        /// <param name="level">日志级别</param>
        /// <param name="format">格式化日志内容</param>
        /// <param name="args">日志内容参数</param>
        public static void LogMessage(string logClass, int level, string format, params object[] args)
        {
            // Example: with Level 1, a call at level 2 returns here while levels 0 and 1 are
            // written.
            if (level > Level)
                return;

            using StreamWriter sw = new StreamWriter("log.txt", true, System.Text.Encoding.GetEncoding("GB2312"));
            String now = DateTime.Now.ToString();
            sw.Write(now + ",");
            sw.Write(level.ToString() + ",");
            sw.Write(logClass.ToString() + ",");
            // This applies composite formatting, so literal braces in format must be doubled.
            sw.WriteLine(format, args);
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// 写日志方法(不支持 String.format 方式)
        /// </summary>
        /// <param name="logClass">日志主题</param>
        /// <param name="level">日志级别</param>
        /// <param name="format">日志内容</param>
        public static void LogMessage(string logClass, int level, string format)
        {
            if (level > Level)
                return;

            StreamWriter sw = new StreamWriter("log.txt", true, System.Text.Encoding.GetEncoding("GB2312"));
            String now = DateTime.Now.ToString();
            sw.Write(now + ",");
            sw.Write(level.ToString() + ",");
            sw.Write(logClass.ToString() + ",");
            // The text is written as-is, so braces need no escaping in this overload.
            sw.WriteLine(format);
            sw.Flush();
            sw.Close();
        }
    }


}
