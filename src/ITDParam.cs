/*
 * Contract for parameter objects loaded from and saved to a file path.
 */
namespace Misc
{
    public interface ITDParam
    {
        string FileName { get; set; }
        string DirectoryName { get; set; }
        string Path { get; set; }

        bool Load(string name);
        bool Save(string name);
    }
}
