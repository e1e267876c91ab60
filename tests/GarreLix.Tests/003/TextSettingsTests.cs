using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using GarreLix.Documents.Settings;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests.Documents
{
    /// <summary>
    /// TextSettings holds WPF font types (PresentationCore), so these run on Windows only.
    /// </summary>
    public class TextSettingsTests
    {
        [WpfFact]
        public void FirstSettingsWithAValueWriteEachAttributeAndTheAttributesReadBack()
        {
            var first = new TextSettings { FontSize = 12 };
            var second = new TextSettings { FontSize = 10, FontWeight = System.Windows.FontWeights.Bold, Foreground = System.Drawing.Color.FromArgb(255, 0x12, 0x34, 0x56) };
            var written = new Dictionary<string, bool>();
            var writer = new StringWriter();

            first.WriteAttributes(writer, written);
            second.WriteAttributes(writer, written);

            Assert.Equal("FontSize=\"12\" FontWeight=\"Bold\" Foreground=\"#123456\" ", writer.ToString());
            Assert.Equal(7, written.Count);
            Assert.False(written["FontFamily"]);
            Assert.False(written["Background"]);

            var doc = new XmlDocument();
            doc.LoadXml("<Paragraph " + writer + "/>");
            var read = new TextSettings();
            read.ReadAttributes(doc.DocumentElement);
            Assert.Equal(12, read.FontSize);
            Assert.Equal(System.Windows.FontWeights.Bold, read.FontWeight);
            Assert.Equal(0x123456, read.Foreground.ToArgb() & 0xFFFFFF);
            Assert.True(read.Background.IsEmpty);
        }

        [WpfFact]
        public void ReadFontValuesReachTheSavedNamesAndCompareEqual()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Run FontFamily=\"Arial\" FontStyle=\"Italic\" FontWeight=\"Bold\" FontStretch=\"Condensed\"/>");
            var read = new TextSettings();
            read.ReadAttributes(doc.DocumentElement);

            Assert.Equal("Arial", read.FontFamilyName);
            Assert.Equal("Italic", read.FontStyleStr);
            Assert.Equal("Bold", read.FontWeightStr);
            Assert.Equal("Condensed", read.FontStretchStr);
            // As after deserialization: only the saved names are set.
            var saved = new TextSettings { FontFamilyName = "Arial", FontStyleStr = "Italic", FontWeightStr = "Bold", FontStretchStr = "Condensed" };
            Assert.True(saved.IsSameAs(read));
        }

        [WpfFact]
        public void NumbersWrittenUnderACommaCultureReadBackUnderAPeriodCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                var table = new StringWriter();
                new TableSettings { CellSpacing = 2.5 }.WriteAttributes(table, new Dictionary<string, bool>());
                var floater = new StringWriter();
                new FloaterSettings { Width = 12.5 }.WriteAttributes(floater, new Dictionary<string, bool>());

                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                var doc = new XmlDocument();
                doc.LoadXml("<Table " + table + "/>");
                var readTable = new TableSettings();
                readTable.ReadAttributes(doc.DocumentElement);
                Assert.Equal(2.5, readTable.CellSpacing);
                doc.LoadXml("<Floater " + floater + "/>");
                var readFloater = new FloaterSettings();
                readFloater.ReadAttributes(doc.DocumentElement);
                Assert.Equal(12.5, readFloater.Width);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
