/*
 * Checks the model types on their own, without a work item, services or files on disk. Each test
 * builds its objects directly and asserts on lookup, equality, ordering, serialization and event
 * behaviour.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using LanraFen.Services.Interface;
using Xunit;

namespace LanraFen.Tests
{
    public class ModelTests
    {
        [Fact]
        public void HotKeySettingsFindBySnippetKeysAndPath()
        {
            Snippet bound = new Snippet();
            HotKeySettings keys = new HotKeySettings();
            keys.Add(new HotKeySetting { HotKeyModifiers = ModifierKeys.Control, HotKeyKey = Keys.A, SnippetPath = @"C:\Snips\One.snip", Snippet = bound });

            Assert.True(keys.Contains(bound));
            Assert.False(keys.Contains(new Snippet()));
            Assert.True(keys.Contains(ModifierKeys.Control, Keys.A));
            Assert.False(keys.Contains(ModifierKeys.Control | ModifierKeys.Shift, Keys.A));
            // Path lookups ignore case. Lookup by snippet goes by the bound instance, so a fresh
            // Snippet finds nothing and HotKeyForSnippet returns null.
            Assert.True(keys.Contains(@"c:\snips\ONE.snip"));
            Assert.Same(bound, keys.HotKeyForFilePath(@"C:\SNIPS\one.snip").Snippet);
            Assert.Null(keys.HotKeyForSnippet(new Snippet()));
        }

        [Fact]
        public void CategoryEqualsByInternalNameComparesToPublicNameAndSortsByIt()
        {
            // Two categories are equal when their first constructor arguments match. Comparing
            // with a string matches the second argument, and sorting orders by that second
            // argument, so "Basic" comes before "C#".
            Category cs = new Category("csharp", "C#", "CSharp.syn", "//");
            Category basic = new Category("vb", "Basic", "VB.syn", "'");

            Assert.True(cs.Equals(new Category("csharp", "Other", null, null)));
            Assert.False(cs.Equals(new Category("java", "C#", null, null)));
            Assert.True(cs.Equals("C#"));
            Assert.False(cs.Equals("csharp"));

            List<Category> list = new List<Category> { cs, basic };
            list.Sort();
            Assert.Same(basic, list[0]);
        }

        [Fact]
        public void DisplayScreenFallsBackToThePrimaryScreen()
        {
            SnipItConfig config = new SnipItConfig();
            // An index past the last screen makes DisplayScreen fall back to the primary screen.
            // Reading DisplayIndex afterwards gives the primary screen's index, so indexing
            // AllScreens with it stays in range.
            config.DisplayIndex = Screen.AllScreens.Length + 3;

            Assert.Equal(Screen.PrimaryScreen.Bounds, config.DisplayScreen.Bounds);
            Assert.True(Screen.AllScreens[config.DisplayIndex].Primary);
        }

        [Fact]
        public void SnippetKeepsTagsThroughItsFileButNotItsLinks()
        {
            Folder folder = new Folder();
            // Creating snippets in a folder links each new one to the previous one and gives it a
            // higher Order.
            Snippet first = folder.CreateSnippet("first");
            Snippet second = folder.CreateSnippet("second");
            second.Tags.AddRange(new[] { "a", "b" });
            Assert.Equal("a,b", second.TagString);
            Assert.Same(first, second.PreviousSnippet);
            Assert.True(second.Order > first.Order);

            // The XML round trip keeps the tags and the ID but not ParentFolder or
            // PreviousSnippet, so those links exist only in memory.
            XmlSerializer serializer = new XmlSerializer(typeof(Snippet));
            StringWriter text = new StringWriter();
            serializer.Serialize(text, second);
            Snippet read = (Snippet)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Equal("a,b", read.TagString);
            Assert.Equal(second.ID, read.ID);
            Assert.Null(read.ParentFolder);
            Assert.Null(read.PreviousSnippet);

            // A file with no tags element still gives a non-null, empty Tags list and an empty
            // TagString.
            Snippet untagged = (Snippet)serializer.Deserialize(new StringReader("<Snippet><Description>x</Description></Snippet>"));
            Assert.NotNull(untagged.Tags);
            Assert.Equal("", untagged.TagString);
        }

        [Fact]
        public void RemovalRaisesTheEventsAndMarksTheFolder()
        {
            Folder folder = new Folder();
            Snippet snippet = folder.CreateSnippet("s");
            int raised = 0;
            folder.FolderRemoved += delegate { raised++; };
            snippet.SnippetRemoved += delegate { raised++; };

            Assert.False(folder.WasRemoved);
            // OnFolderRemoved both raises the event and sets WasRemoved. Each handler runs exactly
            // once, giving the count of 2.
            folder.OnFolderRemoved();
            snippet.OnSnippetRemoved();

            Assert.True(folder.WasRemoved);
            Assert.Equal(2, raised);
        }

        [Fact]
        public void SnippetsSortByOrderThenDescription()
        {
            // Order is compared first and the description only breaks ties, so the two Order 1
            // snippets sort "a" before "b".
            List<Snippet> list = new List<Snippet>
            {
                new Snippet { Order = 2, Description = "a" },
                new Snippet { Order = 1, Description = "b" },
                new Snippet { Order = 1, Description = "a" }
            };
            list.Sort();
            Assert.Equal(new[] { "1a", "1b", "2a" }, list.ConvertAll(s => s.Order + s.Description).ToArray());
        }
    }
}
