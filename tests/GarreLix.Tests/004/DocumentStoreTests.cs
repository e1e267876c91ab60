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
    public class DocumentStoreTests
    {
        static void WriteStyles(string dir, string culture, int lcid, string description)
        {
            var table = new StyleResources
            {
                LCID = lcid,
                ResourceTable = new Dictionary<string, ResourceEntry> { { "H1", new ResourceEntry { StyleId = "H1", Description = description } } }
            };
            using (var fs = File.Create(Path.Combine(dir, "Styles", "Doc." + culture + ".udss")))
                Assert.Equal(SerializeStatus.OK, new XmlDataSerializer().Serialize(fs, table));
        }

        /// <summary>
        /// A .uds file is the header (LCID, culture code, encrypted flag) and the serialized body;
        /// a .udsz file gzips the body only. The serializer scans GarreLix.Documents, whose WPF
        /// types Mono cannot load, so this runs on Windows only.
        /// </summary>
        [WpfFact]
        public void LoadsTheBodyAfterTheHeaderAndFallsBackToTheParentThenTheDocumentStyles()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Styles"));
            try
            {
                WriteStyles(dir, "en-US", 1033, "english");
                WriteStyles(dir, "de", 7, "german");
                foreach (string ext in new[] { ".uds", ".udsz" })
                {
                    var body = new Document
                    {
                        Id = "D1",
                        CultureName = "en_US",
                        Settings = new DocumentSettings(),
                        RootPage = new[] { new PageEntry { ID = "p1", Data = new NodeData { ID = "n1", ContentId = "intro", NodeType = NodeKind2.Document } } }
                    };
                    using (var fs = File.Create(Path.Combine(dir, "Doc" + ext)))
                    {
                        var header = new BinaryWriter(fs);
                        header.Write(1033);
                        header.Write((int)CultureCode.en_US);
                        header.Write(false);
                        header.Flush();
                        Stream s = ext == ".udsz" ? new GZipStream(fs, CompressionMode.Compress) : (Stream)fs;
                        Assert.Equal(SerializeStatus.OK, new XmlDataSerializer().Serialize(s, body));
                        s.Dispose();
                    }

                    // A .uds document reads the .udss styles, a .udsz one the .udssz styles.
                    Document doc = DocumentStore.LoadDocument(dir, "Doc" + ext, "de-AT");
                    Assert.Equal("D1", doc.Id);
                    Assert.Equal(1033, DocumentStore.ActiveCulture.LCID);
                    Assert.Equal("intro", doc.RootPage[0].Data.ContentId);
                    Assert.Equal(NodeKind2.Document, doc.RootPage[0].Data.NodeType);
                    if (ext == ".uds")
                    {
                        // de-AT has no styles: its parent "de" has.
                        Assert.Equal(7, doc.Settings.UiLCID);
                        Assert.Equal("german", doc.Settings.ResourceTable["H1"].Description);
                    }
                    else
                        Assert.Empty(doc.Settings.Styles);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AMissingDocumentGivesNullAndTheErrorStatus()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Assert.Null(DocumentStore.LoadDocument(dir, "Doc", "en-US"));
            Assert.Equal(LoadStatus.Error, DocumentStore.LoadStatus);
            DocumentStore.LoadStatus = LoadStatus.NotInitialized;
        }

        /// <summary>
        /// An encrypted document is refused with an exception, and its file is closed again, so it
        /// can be opened without sharing afterwards.
        /// </summary>
        [Fact]
        public void AnEncryptedDocumentThrowsAndLeavesItsFileClosed()
        {
            // The store joins folder and name with a backslash: "." + "\\" + name is a file of the
            // working folder on Windows and a file named so under Mono.
            string name = Guid.NewGuid().ToString("N") + ".uds";
            string path = ".\\" + name;
            try
            {
                using (var w = new BinaryWriter(File.Create(path)))
                {
                    w.Write(1033); w.Write((int)CultureCode.en_US); w.Write(true);
                }
                Assert.Throws<Exception>(() => DocumentStore.LoadDocument(".", name, "en-US"));
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The reader shell checks a document's header before it loads it: a whole header leaves
        /// the stream at the body, a cut one gives IOError instead of an exception.
        /// </summary>
        [Fact]
        public void TheHeaderStopsAtTheBodyAndACutHeaderGivesIOError()
        {
            var ms = new MemoryStream();
            using (var w = new BinaryWriter(ms, System.Text.Encoding.UTF8, true))
            {
                w.Write(1031); w.Write(7); w.Write(false); w.Write((byte)42);
            }
            ms.Position = 0;
            var scheme = new DocumentScheme();
            scheme.Load(ms);
            Assert.Equal(ParseStatus.Success, scheme.Status);
            Assert.Equal(1031, scheme.LanguageId);
            Assert.Equal(42, ms.ReadByte());

            var cut = new DocumentScheme();
            cut.Load(new MemoryStream(new byte[] { 1, 2, 3 }));
            Assert.Equal(ParseStatus.IOError, cut.Status);
        }
    }
}
