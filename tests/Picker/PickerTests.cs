using System;
using System.IO;
using System.Linq;
using picker;
using Xunit;

namespace Tests.Picker
{
    public class PickerTests
    {
        [Fact]
        public void ListsFilesMatchingTheFilter()
        {
            string dir = Path.Combine(Path.GetTempPath(), "picker" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "sub.xml"));
            // a dot-file is hidden under Mono
            foreach (var name in new[] { "a.xml", "B.XML", "c.txt", ".hidden.xml" })
                File.WriteAllText(Path.Combine(dir, name), "");
            try
            {
                var xml = FileSystemExplorerService.GetChildFiles(dir, ".xml");
                Assert.Equal(new[] { "B.XML", "a.xml" }, xml.Select(f => f.Name).OrderBy(n => n, StringComparer.Ordinal));
                Assert.Equal(Path.Combine(dir, "a.xml"), xml.Single(f => f.Name == "a.xml").FullName);
                Assert.Equal(3, FileSystemExplorerService.GetChildFiles(dir, "*.*").Count);
                Assert.Empty(FileSystemExplorerService.GetChildFiles(Path.Combine(dir, "missing"), "*.*"));
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
