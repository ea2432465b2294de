/*
 * Saves objects to XML files with SaveToXmlHepler and loads them into fresh objects. It covers
 * each kind of value AllValues holds, files that are missing or broken, registered ISaveToXml
 * types inside lists, TDParam_Adapter paths, and the sample program. The tests run in a temporary
 * current folder, one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Xunit;

namespace Misc.Tests
{
    public class AllValues
    {
        public bool Flag { get; set; }
        public int Int { get; set; }
        public uint UInt { get; set; }
        public UInt16 Short { get; set; }
        public double Ratio { get; set; }
        public float Float { get; set; }
        public string Text { get; set; }
        public TimeSpan Span { get; set; }
        public DateTime Time { get; set; }
        public IPEndPoint EndPoint { get; set; }
        /// <summary>
        /// A public field rather than a property, saved and loaded like the properties.
        /// </summary>
        public Sex Sex;
        public RangeStruct Bounds { get; set; }
        public XY Point { get; set; }
        /// <summary>
        /// Get-only lists, filled in place on load.
        /// </summary>
        public List<float> Floats { get; } = new List<float>();
        public List<UInt16> Shorts { get; } = new List<UInt16>();
        /// <summary>
        /// The saved {0, 7} comes back with its unset slot as 0.
        /// </summary>
        public int[] Fixed = new int[2];
    }

    public class RangeHolder
    {
        public List<Range> Ranges { get; } = new List<Range>();
    }

    /// <summary>
    /// Path, DirectoryName, Save and Load come from TDParam_Adapter.
    /// </summary>
    public class Prm : TDParam_Adapter
    {
        public int Speed { get; set; }
    }

    [Collection(CurrentFolder.Name)]
    public class SaveToXmlTests : InTempFolder
    {
        [Fact]
        public void SaveAndLoad_AllValueKinds()
        {
            var saved = new AllValues
            {
                Flag = true, Int = -3, UInt = 4000000000, Short = 65000, Ratio = 0.1, Float = 2.5f,
                Text = "中文", Span = TimeSpan.FromMinutes(90), Time = new DateTime(2024, 5, 6, 7, 8, 9),
                EndPoint = new IPEndPoint(IPAddress.Loopback, 5000), Sex = Sex.Other,
                Bounds = new RangeStruct(1, 3), Point = new XY(1.5, 2),
            };
            saved.Floats.AddRange(new[] { 1.5f, -2f });
            saved.Shorts.AddRange(new UInt16[] { 1, 2 });
            saved.Fixed[1] = 7;
            // The sub folder does not exist yet, and Save still succeeds.
            Assert.True(SaveToXmlHepler.Save("sub/all.xml", saved));

            var loaded = new AllValues();
            Assert.True(SaveToXmlHepler.Load("sub/all.xml", loaded));
            Assert.Equal((true, -3, 4000000000u, (UInt16)65000, 0.1, 2.5f, "中文"),
                (loaded.Flag, loaded.Int, loaded.UInt, loaded.Short, loaded.Ratio, loaded.Float, loaded.Text));
            Assert.Equal((saved.Span, saved.Time, saved.EndPoint, Sex.Other), (loaded.Span, loaded.Time, loaded.EndPoint, loaded.Sex));
            Assert.Equal((1, 3, 1.5, 2.0), (loaded.Bounds.Begin, loaded.Bounds.End, loaded.Point.X, loaded.Point.Y));
            Assert.Equal(saved.Floats, loaded.Floats);
            Assert.Equal(saved.Shorts, loaded.Shorts);
            Assert.Equal(new[] { 0, 7 }, loaded.Fixed);
        }

        [Fact]
        public void Load_WritesTheObjectWhereTheFileIsMissingOrBroken()
        {
            var obj = new AllValues { Int = 5 };
            // A missing or unreadable file is not an error: Load returns true and writes the
            // object as it stands, so both files then carry Int 5.
            Assert.True(SaveToXmlHepler.Load("missing.xml", obj));
            File.WriteAllText("broken.xml", "<AllValues");
            Assert.True(SaveToXmlHepler.Load("broken.xml", obj));
            Assert.Equal("5", XElement.Load("missing.xml").Attribute("Int").Value);
            Assert.Equal("5", XElement.Load("broken.xml").Attribute("Int").Value);
            // Nothing to save gives false.
            Assert.False(SaveToXmlHepler.Save("none.xml", null));
        }

        [Fact]
        public void RegisteredISaveToXml_IsSavedByItsNamesAndRebuiltInLists()
        {
            var holder = new RangeHolder();
            holder.Ranges.Add(new Range { Begin = 1, End = 3 });
            holder.Ranges.Add(new Range { Begin = 7, End = 9 });
            SaveToXmlHepler.Save("ranges.xml", holder);
            var first = XElement.Load("ranges.xml").Element("Ranges").Elements().First();
            // Only Begin and End are written for each Range, not its derived values.
            Assert.Equal(new[] { "Begin", "End" }, first.Attributes().Select(a => a.Name.LocalName));

            var loaded = new RangeHolder();
            SaveToXmlHepler.Load("ranges.xml", loaded);
            Assert.Equal(holder.Ranges, loaded.Ranges, new RangeEqualityComparer());
        }

        [Fact]
        public void TDParam_SavesAndLoadsByFileNameAndFolder()
        {
            // Path holds both folder and file name, and Save(null) writes there.
            new Prm { Path = "conf/prm.xml", Speed = 12 }.Save(null);
            Assert.True(File.Exists(Path.Combine("conf", "prm.xml")));

            // Load joins DirectoryName with the file name it is given.
            var loaded = new Prm { DirectoryName = "conf" };
            Assert.True(loaded.Load("prm.xml"));
            Assert.Equal(12, loaded.Speed);
        }

        [Fact]
        public void Sample_SavesAndLoadsBack()
        {
            ISaveToXml_Test.Main();
            var xml = XElement.Load(@"D:\123.xml");
            // The enum is saved by name, and A as a plain attribute.
            Assert.Equal(("1", "FeMale"), (xml.Attribute("A").Value, xml.Attribute("Sex").Value));
            // List items are child elements, each with a value attribute.
            Assert.Equal(new[] { "3", "4" }, xml.Element("B").Elements().Select(e => e.Attribute("value").Value));
            Assert.Equal(new[] { "0", "10", "2" }, xml.Element("C").Elements().Select(e => e.Attribute("value").Value));
        }
    }
}
