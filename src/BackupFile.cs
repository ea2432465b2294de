using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;

namespace Misc
{
    public class BackupFile
    {
        public enum CheckResult
        {
            OK,
            RESTORE,
            ERR_RESTORE,
        }

        public delegate bool IsFileOKHandler(string filepath);

        private class FileInfo
        {
            public CheckResult cr = CheckResult.OK;
            public bool hasCheck = false;
            public int groupno;
            public string Path;
            public string FileName;
            public IsFileOKHandler func_isFileOK;

            public void Backup()
            {
                hasCheck = true;
                if (!Directory.Exists("backup")) Directory.CreateDirectory("backup");
                if (File.Exists(Path))
                {
                    //先判断时间
                    string o_fullpath = Path;
                    string b_fullpath = System.IO.Path.Combine("backup", FileName);

                    System.IO.FileInfo fi = new System.IO.FileInfo(o_fullpath);
                    System.IO.FileInfo fi_0 = new System.IO.FileInfo(b_fullpath);
                    if(fi_0.Exists)
                    {
                        if (fi_0.LastWriteTime == fi.LastWriteTime) { cr = CheckResult.OK; return; }
                    }

                    File.Copy(o_fullpath, b_fullpath, true);
                }
                cr = CheckResult.OK;
            }

            public bool Restore()
            {
                hasCheck = true;
                if (!Directory.Exists("backup"))
                {
                    cr = CheckResult.ERR_RESTORE;
                    return false;
                }

                try
                {
                    string r_fullpath = Path;
                    string b_fullpath = System.IO.Path.Combine("backup", FileName);
                    if (File.Exists(b_fullpath))
                    {
                        File.Copy(b_fullpath, r_fullpath, true);
                        cr = CheckResult.RESTORE;
                        return true;
                    }
                    else
                    {
                        cr = CheckResult.ERR_RESTORE;
                        return false;
                    }
                }
                catch
                {
                    cr = CheckResult.ERR_RESTORE;
                    return false;
                }
            }
        }

        private static List<FileInfo> fileinfos;

        static BackupFile()
        {
            fileinfos = new List<FileInfo>();
        }

        public static void Add(string path, IsFileOKHandler func_isFileOK)
        {
            Add(-1, path, func_isFileOK);
        }
        public static void Add(int groupno,string path, IsFileOKHandler func_isFileOK)
        {
            //是否已存在
            if (fileinfos.Where(fi => fi.Path == path).Count() > 0) return;

            //创建文件名
            string fileName = System.IO.Path.GetFileName(path);
            string fileName_0 = fileName;
            int c = 1;
            while (true)
            {
                var same = fileinfos.Where(fi => fi.FileName == fileName_0).Count() > 0;
                if (same)
                {
                    fileName_0 = fileName + c;
                    c++;
                }
                else break;
            }

            //New Class
            fileinfos.Add(new FileInfo()
            {
                groupno = groupno,
                FileName = fileName_0,
                Path = path,
                func_isFileOK = func_isFileOK,
            });
        }

        public static bool xml_isFileOK(string p)
        {
            try
            {
                XElement xe = XElement.Load(p);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public static bool csv_isFileOK(string p)
        {
            try
            {
                using (StreamReader sr = new StreamReader(p, Encoding.GetEncoding("GB2312")))
                {
                    while (!sr.EndOfStream)
                    {
                        var str = sr.ReadLine();
                        if (str.Contains(',')) return true;
                        else return false;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static CheckResult Check()
        {
            foreach (var fi in fileinfos)
            {
                if (fi.hasCheck) continue;
                if (fi.groupno == -1)
                {
                    if (fi.func_isFileOK(fi.Path)) fi.Backup();
                    else fi.Restore();
                }
                else
                {
                    var groups = fileinfos.Where(fi1 => fi1.groupno == fi.groupno);
                    var ret = groups.All(fi1 => fi1.func_isFileOK != null && fi1.func_isFileOK(fi1.Path));
                    if (ret)
                    {
                        foreach (var g in groups) g.Backup();
                    }
                    else
                    {
                        foreach (var g in groups) g.Restore();
                    }
                }
            }

            if (fileinfos.All(fi => fi.cr == CheckResult.OK)) return CheckResult.OK;
            if (fileinfos.Any(fi => fi.cr == CheckResult.ERR_RESTORE)) return CheckResult.ERR_RESTORE;
            return CheckResult.RESTORE;
        }

        public static void Backup()
        {
            foreach(var fi in fileinfos)
            {
                fi.Backup();
            }
        }

        public static bool Restore()
        {
            foreach (var fi in fileinfos)
            {
                fi.Restore();
            }
            if (fileinfos.Any(fi => fi.cr == CheckResult.ERR_RESTORE)) return false;
            return true;
        }
    }
}
