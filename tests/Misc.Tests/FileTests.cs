/*
 * Runs Log and BackupFile against real files in a fresh temporary folder, one test at a time. It
 * checks the GB2312 log format, level filtering, and how Check, Backup and Restore move files
 * between the folder and its backup subfolder.
 */
using System.IO;
using System.Text;
using Xunit;

namespace Misc.Tests
{
    [Collection(CurrentFolder.Name)]
    public class FileTests : InTempFolder
    {
        private static readonly Encoding GB2312 = Encoding.GetEncoding("GB2312");

        [Fact]
        public void Log_WritesLinesWithinLevelInGB2312()
        {
            // SetLv stores the level in logparam.txt, which the next assertion reads back.
            Assert.True(Log.SetLv(1));
            Assert.Equal("1", File.ReadAllText("logparam.txt").Trim());
            Log.LogMessage("main", 1, "温度 {0}", 5);
            // Level 2 is above the set level 1 and is not written; levels 1 and 0 are, hence two
            // lines.
            Log.LogMessage("main", 2, "hidden");
            Log.LogMessage("main", 0, "error");

            var lines = File.ReadAllLines("log.txt", GB2312);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(",1,main,温度 5", lines[0]);
            Assert.EndsWith(",0,main,error", lines[1]);
        }

        [Fact]
        public void BackupFile_CheckBacksUpGoodFilesAndRestoresBadOnes()
        {
            // Setup: a.xml is broken but has a backup, b.xml is sound with no backup, and g1.csv
            // and g2.csv share group 1.
            Directory.CreateDirectory("backup");
            File.WriteAllText("backup/a.xml", "<a>old</a>");
            File.WriteAllText("backup/g1.csv", "x,1");
            File.WriteAllText("backup/g2.csv", "y,2", GB2312);
            File.WriteAllText("a.xml", "<a>broken");
            File.WriteAllText("b.xml", "<b/>");
            File.WriteAllText("g1.csv", "x,3");
            File.WriteAllText("g2.csv", "名字", GB2312);

            BackupFile.Add("a.xml", BackupFile.xml_isFileOK);
            BackupFile.Add("b.xml", BackupFile.xml_isFileOK);
            BackupFile.Add(1, "g1.csv", BackupFile.csv_isFileOK);
            BackupFile.Add(1, "g2.csv", BackupFile.csv_isFileOK);
            // Check restores a.xml, backs up b.xml, and restores both group-1 files together, so
            // g1.csv returns to its backup as well.
            Assert.Equal(BackupFile.CheckResult.RESTORE, BackupFile.Check());

            Assert.Equal("<a>old</a>", File.ReadAllText("a.xml"));
            Assert.Equal("<b/>", File.ReadAllText("backup/b.xml"));
            Assert.Equal("x,1", File.ReadAllText("g1.csv"));
            Assert.Equal("y,2", File.ReadAllText("g2.csv"));

            File.WriteAllText("b.xml", "<b>new</b>");
            BackupFile.Backup();
            Assert.Equal("<b>new</b>", File.ReadAllText("backup/b.xml"));
            // The emptied b.xml is then put back from the backup by Restore.
            File.WriteAllText("b.xml", "");
            Assert.True(BackupFile.Restore());
            Assert.Equal("<b>new</b>", File.ReadAllText("b.xml"));

            File.WriteAllText("gb.csv", "名字,值", GB2312);
            Assert.True(BackupFile.csv_isFileOK("gb.csv"));
            Assert.False(BackupFile.csv_isFileOK("none.csv"));
        }
    }
}
