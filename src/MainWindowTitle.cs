/*
 * Fills Title from title.json in the current working directory through Json.NET. Returns false
 * rather than throwing when reading or parsing fails.
 */
using System.IO;
using Newtonsoft.Json;

namespace Misc
{
    public class MainWindowTitle
    {
        public string Title;
        public bool Load()
        {
            try
            {
                string v = File.ReadAllText("title.json");
                JsonConvert.PopulateObject(v, this);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
