/*
 * Keeps a static registry of files, each with a validity check, and mirrors them into a "backup"
 * folder under the current directory. Add registers a path once and gives it a unique name inside
 * that folder. Check then validates each unhandled entry, or each group of entries together,
 * copying good files into the folder and copying saved copies back over bad ones. Every entry
 * records its last outcome in cr and whether it has been handled in hasCheck, and Check folds
 * those outcomes into one result.
 */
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
        /// <summary>
        /// Outcome per entry and overall: OK after a backup or when there was nothing to do,
        /// RESTORE after a saved copy was written back, and ERR_RESTORE when no copy could be
        /// written back.
        /// </summary>
        public enum CheckResult
        {
            OK,
            RESTORE,
            ERR_RESTORE,
        }

        public delegate bool IsFileOKHandler(string filepath);

        /// <summary>
        /// One registered file: Path is where it lives, FileName is its name inside the backup
        /// folder, and a groupno of -1 means it is checked alone.
        /// </summary>
        private class BackupEntry
        {
            public CheckResult cr = CheckResult.OK;
            /// <summary>
            /// Set by both Backup and Restore and never cleared, so Check skips the entry from then
            /// on.
            /// </summary>
            public bool hasCheck = false;
            public int groupno;
            public string Path;
            public string FileName;
            public IsFileOKHandler func_isFileOK;

            /// <summary>
            /// Copies Path to backup/FileName, overwriting any older copy; an original that does
            /// not exist is not copied, yet cr still ends as OK.
            /// </summary>
            public void Backup()
            {
                hasCheck = true;
                if (!Directory.Exists("backup")) Directory.CreateDirectory("backup");
                if (File.Exists(Path))
                {
                    //先判断时间
                    string o_fullpath = Path;
                    string b_fullpath = System.IO.Path.Combine("backup", FileName);

                    FileInfo original = new FileInfo(o_fullpath);
                    FileInfo backup = new FileInfo(b_fullpath);
                    if(backup.Exists)
                    {
                        // Equal last-write times are taken to mean the backup already holds this
                        // version, so the copy is skipped.
                        if (backup.LastWriteTime == original.LastWriteTime) { cr = CheckResult.OK; return; }
                    }

                    File.Copy(o_fullpath, b_fullpath, true);
                }
                cr = CheckResult.OK;
            }

            /// <summary>
            /// Writes backup/FileName back over Path; it returns false with ERR_RESTORE when the
            /// folder or the copy is missing or when the copy throws.
            /// </summary>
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

        private static List<BackupEntry> fileinfos;

        static BackupFile()
        {
            fileinfos = new List<BackupEntry>();
        }

        public static void Add(string path, IsFileOKHandler func_isFileOK)
        {
            Add(-1, path, func_isFileOK);
        }
        /// <summary>
        /// A path that is already registered is ignored, so the first handler and group given for
        /// it stay in effect.
        /// </summary>
        public static void Add(int groupno,string path, IsFileOKHandler func_isFileOK)
        {
            //是否已存在
            if (fileinfos.Where(fi => fi.Path == path).Count() > 0) return;

            //创建文件名
            string fileName = System.IO.Path.GetFileName(path);
            string backupName = fileName;
            int c = 1;
            // Backup names must be unique because all copies share one folder: registering
            // dir1/a.xml and then dir2/a.xml gives "a.xml" and "a.xml1", and a third gives
            // "a.xml2".
            while (true)
            {
                var same = fileinfos.Where(fi => fi.FileName == backupName).Count() > 0;
                if (same)
                {
                    backupName = fileName + c;
                    c++;
                }
                else break;
            }

            //New Class
            fileinfos.Add(new BackupEntry()
            {
                groupno = groupno,
                FileName = backupName,
                Path = path,
                func_isFileOK = func_isFileOK,
            });
        }

        /// <summary>
        /// Valid only when the whole file loads as XML; any load error, including a missing file,
        /// gives false.
        /// </summary>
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
        /// <summary>
        /// Reads only the first line, decoded as GB2312, and is true only if that line contains a
        /// comma; an empty or unreadable file gives false.
        /// </summary>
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
                // An ungrouped entry is judged by its own handler alone, which picks Backup or
                // Restore.
                if (fi.groupno == -1)
                {
                    if (fi.func_isFileOK(fi.Path)) fi.Backup();
                    else fi.Restore();
                }
                else
                {
                    // Grouped entries are judged together: one failing or missing handler restores
                    // every member, and because each member then has hasCheck set, later members
                    // of the same group are skipped by this loop.
                    var group = fileinfos.Where(fi1 => fi1.groupno == fi.groupno);
                    var ret = group.All(fi1 => fi1.func_isFileOK != null && fi1.func_isFileOK(fi1.Path));
                    if (ret)
                    {
                        foreach (var g in group) g.Backup();
                    }
                    else
                    {
                        foreach (var g in group) g.Restore();
                    }
                }
            }

            // Entries never handled keep their initial OK; any ERR_RESTORE outranks RESTORE, so
            // one restored entry and one failed entry give ERR_RESTORE.
            if (fileinfos.All(fi => fi.cr == CheckResult.OK)) return CheckResult.OK;
            if (fileinfos.Any(fi => fi.cr == CheckResult.ERR_RESTORE)) return CheckResult.ERR_RESTORE;
            return CheckResult.RESTORE;
        }

        /// <summary>
        /// Backs up every entry, regardless of handlers or hasCheck.
        /// </summary>
        public static void Backup()
        {
            foreach(var fi in fileinfos)
            {
                fi.Backup();
            }
        }

        /// <summary>
        /// Restores every entry and returns true only if none ended in ERR_RESTORE.
        /// </summary>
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
