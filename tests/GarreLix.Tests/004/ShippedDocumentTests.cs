using System;
using System.Linq;
using System.Windows;
using GarreLix.Documents;
using GarreLix.Documents.Models;
using GarreLix.Tests.UIControls;
using Pop3Downloader;
using Xunit;

namespace GarreLix.Tests.Documents
{
    /// <summary>
    /// The document the mail programs ship (UDDoc.uds, named by the reader's setting; the project references copy it
    /// beside the tests as beside the programs), loaded twice through the store the way 014's document host sets it
    /// up: both pages are found by the ids the programs open, named from the program's resources, on every load. The
    /// serializer's type scan and the node tree need WPF, so this runs on Windows only, on an STA thread in a domain
    /// of its own, whose pack resources (the nodes' menu icon) are the program's.
    /// </summary>
    public class ShippedDocumentTests
    {
        [WpfFact]
        public void EveryLoadOfTheShippedDocumentBuildsBothPagesWithTheirNames()
        {
            string pages = "First document: First document, This is the first document of the program.; "
                         + "Second document: Second document, This is the second document of the program.";
            Assert.Equal(pages + " | " + pages, CheckRoundTests.RunInDomain<ShippedDocument>("Pop3Downloader.exe.config", load => load.Run()));
        }

        public class ShippedDocument : MarshalByRefObject
        {
            public string Run()
            {
                return CheckRoundTests.OnSta(() =>
                {
                    Application.ResourceAssembly = typeof(DocumentViewHost).Assembly;
                    var host = new DocumentViewHost();
                    host.DocumentFolder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\');
                    string[] loads = new string[2];
                    for (int i = 0; i < loads.Length; i++)
                    {
                        Document doc = DocumentStore.LoadDocument(host.DocumentFolder, host.DocumentFileName, host.CultureName);
                        DocumentNode root = DocumentStore.CreateDocumentRoot(doc);
                        loads[i] = string.Join("; ", new[] { "035fe2658679dc4da48b12f6c6365488", "b8c281f298488b4cb481c302da71f0f5" }
                            .Select(id => root.FindById(id))
                            .Select(page => page.Item.Name + ": " + page.Children[0].Item.Name + ", " + page.Children[1].Item.Name));
                    }
                    return string.Join(" | ", loads);
                });
            }
        }
    }
}
