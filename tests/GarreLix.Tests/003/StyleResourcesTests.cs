using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using GarreLix.Documents;
using GarreLix.Documents.Models;
using GarreLix.Documents.Settings;
using GarreLix.Serialization;
using GarreLix.Serialization.Xml;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests.Documents
{
    public class StyleResourcesTests
    {
        static StyleResources Table(int lcid)
        {
            return new StyleResources
            {
                LCID = lcid,
                ResourceTable = new Dictionary<string, ResourceEntry>
                {
                    { "H1", new ResourceEntry { StyleId = "H1", NodeType = DocSchemaNodeTypes.Paragraph, Description = "Heading" } },
                    { "Box", new ResourceEntry { StyleId = "Box", NodeType = DocSchemaNodeTypes.Section, Description = "Boxed" } },
                }
            };
        }

        static string Write(string dir, string name, StyleResources table, bool compressed)
        {
            string path = Path.Combine(dir, name);
            using (var fs = File.Create(path))
            {
                Stream s = compressed ? new GZipStream(fs, CompressionMode.Compress) : (Stream)fs;
                Assert.Equal(SerializeStatus.OK, new XmlDataSerializer().Serialize(s, table));
                s.Dispose();
            }
            return path;
        }

        /// <summary>
        /// The serializer resolves contract names by scanning GarreLix.Documents, whose WPF types
        /// Mono cannot load, so this runs on Windows only.
        /// </summary>
        [WpfFact]
        public void StyleTablesLoadFromPlainAndGzipFilesAndKeepTheirOwnLcid()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                foreach (bool compressed in new[] { false, true })
                {
                    string path = Write(dir, "Doc.de-DE.udss" + (compressed ? "z" : ""), Table(1031), compressed);
                    var styles = new StyleResources { LCID = 1031, Location = new Uri(path) };

                    Assert.True(styles.TryLoad(compressed));
                    Assert.Equal(2, styles.ResourceTable.Count);
                    Assert.Equal("Heading", styles.ResourceTable["H1"].Description);
                    Assert.Equal(DocSchemaNodeTypes.Section, styles.ResourceTable["Box"].NodeType);
                    Assert.Equal(new Uri(path), styles.Location);

                    // A loaded table is not read again: the file may go away.
                    File.Delete(path);
                    Assert.True(styles.TryLoad(compressed));
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void WithoutALocalFileThereIsNothingToLoad()
        {
            Assert.False(new StyleResources().TryLoad());
            Assert.False(new StyleResources { Location = new Uri("http://localhost/Doc.en-US.udss") }.TryLoad());
        }

        [Fact]
        public void AFileThatFailsToLoadIsNotLeftOpen()
        {
            // A plain file taken for a gzip one fails to load; the file must be closed all the same.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".udssz");
            File.WriteAllText(path, "<StyleResources/>");
            try
            {
                Assert.ThrowsAny<Exception>(() => new StyleResources { Location = new Uri(path) }.TryLoad(true));
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DuplicateCopiesEveryEntryButNotLcidOrLocation()
        {
            var table = Table(1031);
            table.Location = new Uri("file:///tmp/x.udss");
            var copy = table.Duplicate();

            Assert.Equal(0, copy.LCID);
            Assert.Null(copy.Location);
            copy.ResourceTable["H1"].Description = "changed";
            Assert.Equal("Heading", table.ResourceTable["H1"].Description);
            Assert.Null(new StyleResources().Duplicate().ResourceTable);
        }

        [Fact]
        public void DocumentSettingsDescribeTheResourcesOfOneNodeType()
        {
            var settings = new DocumentSettings { ResourceTable = Table(1033).ResourceTable };

            var paragraphs = settings.DescriptionsOfType(DocSchemaNodeTypes.Paragraph);

            Assert.Equal(new Dictionary<string, string> { { "H1", "Heading" } }, paragraphs);
            Assert.Empty(settings.DescriptionsOfType(DocSchemaNodeTypes.Table));
        }

        /// <summary>
        /// Clone copies every part of the settings, whose font types Mono cannot load, so this
        /// runs on Windows only.
        /// </summary>
        [WpfFact]
        public void DocumentSettingsCloneKeepsItsOwnCopyOfTheResources()
        {
            var settings = new DocumentSettings { ResourceTable = Table(1033).ResourceTable };

            var copy = (DocumentSettings)settings.Clone();

            Assert.Equal(new Dictionary<string, string> { { "H1", "Heading" } }, copy.DescriptionsOfType(DocSchemaNodeTypes.Paragraph));
            copy.ResourceTable["H1"].Description = "changed";
            Assert.Equal("Heading", settings.ResourceTable["H1"].Description);
        }

        [Fact]
        public void ResourceStringsComeFromTheEmbeddedTable()
        {
            Assert.Equal("Abstract", GarreLix.Documents.Properties.Resources.Abstract);
            Assert.Equal("_1683069806", new DocumentSettings().DisplayName);
        }
    }
}
