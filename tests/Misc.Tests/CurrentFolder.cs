using System;
using System.IO;
using Xunit;

namespace Misc.Tests
{
    /// <summary>
    /// Tests that work in the current folder or on the static state of Log and BackupFile run one
    /// at a time, each in a fresh temporary folder.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class CurrentFolder
    {
        public const string Name = "CurrentFolder";
    }

    public abstract class InTempFolder : IDisposable
    {
        private readonly string previous = Directory.GetCurrentDirectory();
        protected readonly string Folder = Directory.CreateTempSubdirectory("misc").FullName;

        protected InTempFolder()
        {
            Directory.SetCurrentDirectory(Folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(Folder, true);
        }
    }
}
