/*
 * Tests settings persistence: a dictionary of typed values written to a JSON file and read back by
 * new instances, two-way binding between that dictionary and an object raising property
 * notifications, and loading a window title from JSON. Files use relative paths, so they land in
 * the test's current folder.
 */
using System.ComponentModel;
using System.IO;
using Xunit;

namespace Misc.Tests
{
    /// <summary>
    /// Speed raises PropertyChanged on every set, so the dictionary sees changes made on the object
    /// side.
    /// </summary>
    public class Bound : INotifyPropertyChanged
    {
        private int speed;
        public int Speed
        {
            get { return speed; }
            set { speed = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Speed))); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    [Collection(CurrentFolder.Name)]
    public class SettingsTests : InTempFolder
    {
        [Fact]
        public void ParamDictionary_KeepsTypedValuesInItsFile()
        {
            var dict = new ParamDictionary();
            var changes = 0;
            dict.ValueChanged += (s, e) => changes++;
            dict.SetValue("name", "A");
            dict.SetValue("count", 3);
            // Setting an equal value again raises no ValueChanged, which keeps the count at 2.
            dict.SetValue("count", 3);
            Assert.Equal(2, changes);
            dict.SetValue("gone", "x");
            // Setting null removes the key; a reloaded instance later returns null for "gone".
            dict.SetValue("gone", null);
            Assert.Equal(7, dict.GetValue("missing", 7));
            Assert.True(File.Exists(Path.Combine("layout", "paramDict.json")));

            var again = new ParamDictionary();
            again.SetValue("more", 1);
            // A fresh instance reads the file, so values set through the first dictionary survive.
            again = new ParamDictionary();
            Assert.Equal(3, again.GetValue<int>("count"));
            Assert.Equal("A", again.GetValue(typeof(string), "name"));
            Assert.Null(again.GetValue(typeof(string), "missing"));
            Assert.Null(again.GetValue(typeof(string), "gone"));
        }

        [Fact]
        public void ParamDictionary_SetBindingFollowsBothWays()
        {
            var dict = new ParamDictionary("p.json");
            dict.SetValue("Speed", 4);
            var bound = new Bound();
            // The stored 4 takes precedence over the 1 passed here.
            dict.SetBinding(bound, "Speed", 1);
            Assert.Equal(4, bound.Speed);
            bound.Speed = 9;
            Assert.Equal(9, dict.GetValue<int>("Speed"));
            dict.SetValue("Speed", 11);
            Assert.Equal(11, bound.Speed);
        }

        [Fact]
        public void MainWindowTitle_LoadsTitleJson()
        {
            var title = new MainWindowTitle();
            // With no title.json, and then with truncated JSON, Load returns false instead of
            // throwing.
            Assert.False(title.Load());
            File.WriteAllText("title.json", "{ \"Title\": ");
            Assert.False(title.Load());
            File.WriteAllText("title.json", "{ \"Title\": \"Main\" }");
            Assert.True(title.Load());
            Assert.Equal("Main", title.Title);
        }
    }
}
