using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.UIControls;
using GarreLix.UIControls.Containers;
using GarreLix.UIControls.Data;
using GarreLix.UIControls.PropertyGrid;
using Xunit;

namespace GarreLix.Tests.UIControls
{
    /// <summary>
    /// A Fact that needs WPF's PresentationCore (the grid containers and the value converter use
    /// it); Mono has none, so there the test is skipped and it runs on Windows.
    /// </summary>
    public sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            if (Type.GetType("System.Windows.UIPropertyMetadata, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
                Skip = "needs WPF PresentationCore, which Mono lacks";
        }
    }

    public enum Shade { Light, Dark }

    public class TestSheet : SettingsBase
    {
        public override string DisplayName => "Test";

        [PropertyGridMember(Category = "Layout/Size", DisplayName = "Width", Description = "Width of the box", IsReadOnly = true)]
        public int Width { get; set; } = 5;

        [PropertyGridMember(Category = "Layout", ChoiceSource = "colours", Values = new[] { "Red | Warm | hot", "Blue" }, IsEditable = true, Caption = "Pick")]
        public string Colour { get; set; }

        [PropertyGridMember(DefaultValue = "Dark", IsSecret = true)]
        public Shade Tone { get; set; }

        public string NotShown { get; set; }

        [PropertyGridMember(Category = "Lists")]
        public EditableList<ItemWrapper<int>> Numbers { get; set; } = new EditableList<ItemWrapper<int>> { new ItemWrapper<int>(7, "seven"), new ItemWrapper<int>(8) };

        public override SettingsBase Clone() => new TestSheet();
    }

    public class PropertyGridTests
    {
        [Fact]
        public void CheckFindsTheKindFromThePropertyTypeUnlessGiven()
        {
            var cases = new Dictionary<Type, FieldType>
            {
                { typeof(int), FieldType.Int32 }, { typeof(string), FieldType.String }, { typeof(Guid), FieldType.Guid },
                { typeof(Shade), FieldType.Enumeration }, { typeof(int?), FieldType.Nullable },
                { typeof(byte[]), FieldType.ByteArray }, { typeof(TestSheet), FieldType.Object },
            };
            foreach (var c in cases)
            {
                var member = new PropertyGridMemberAttribute();
                member.Check(c.Key);
                Assert.Equal(c.Value, member.Kind);
            }
            var given = new PropertyGridMemberAttribute { Kind = FieldType.Uri };
            given.Check(typeof(string));
            Assert.Equal(FieldType.Uri, given.Kind);
        }

        [WpfFact]
        public void CreateCategoriesBuildsTheTreeGroupsAndEntries()
        {
            var sheet = new TestSheet();
            var categories = PropertyContainerCreator.CreateCategories(sheet);

            Assert.Equal(new[] { "Layout", "DefaultCategory", "Lists" }, categories.Select(c => c.Name).ToArray());
            Assert.Equal(categories, sheet.Rules);
            var layout = categories[0];
            var size = Assert.Single(layout.Children);
            Assert.Equal("Size", size.Name);
            Assert.Same(layout, size.Parent);

            var width = Assert.Single(size.Leaves[0].Properties);
            Assert.Equal("Width", width.Name);
            Assert.Equal("Width of the box", width.ToolTip);
            Assert.True(width.IsReadOnly);
            Assert.True(width.IsVisible);
            Assert.Equal(FieldType.Int32, width.FieldType);
            Assert.Equal("5", width.Value);

            var colour = Assert.Single(layout.Leaves[0].Properties);
            Assert.Equal("Colour", colour.Name);
            Assert.True(colour.SelectOnMatch);
            Assert.Equal("Pick", colour.Caption);
            Assert.Equal(new[] { "Red", "Blue" }, colour.Items.Select(i => i.Value).ToArray());
            Assert.Equal(new[] { "Warm | hot", null }, colour.Items.Select(i => i.ToolTip).ToArray());

            var tone = Assert.Single(categories[1].Leaves[0].Properties);
            Assert.True(tone.IsSecret);
            Assert.Equal(FieldType.Enumeration, tone.FieldType);
            Assert.Equal(Shade.Dark, sheet.Tone);
            Assert.Equal("Dark", tone.Value);

            var numbers = Assert.Single(categories[2].Leaves[0].Properties);
            Assert.True(numbers.IsArray);
            Assert.Equal(typeof(int), numbers.Source.ItemType);
            var editors = Assert.Single(numbers.Source.Pages);
            Assert.Equal(new[] { "7", "8" }, editors.Select(e => e.Value).ToArray());
            Assert.Equal("seven", editors[0].ToolTip);
        }

        [WpfFact]
        public void AnEntryTakesTextAndWritesItBackThroughTheConverter()
        {
            var sheet = new TestSheet();
            var width = PropertyContainerCreator.CreateCategories(sheet)[0].Children[0].Leaves[0].Properties[0];

            Assert.True(width.TrySetValue("12"));
            Assert.Equal(12, sheet.Width);
            Assert.Equal("12", width.SerializeValue(null));
            Assert.False(width.TrySetValue("twelve"));
            Assert.Equal(12, sheet.Width);

            width.Value = "abc";
            Assert.False(width.IsValueValid);
            width.Value = "30";
            Assert.True(width.IsValueValid);
            Assert.Equal(30, sheet.Width);
        }

        [WpfFact]
        public void ConverterParsesAndSerializesItsTypes()
        {
            bool ok;
            var red = (System.Windows.Media.Color)ResourceValueConverter.ParseFromString(typeof(System.Windows.Media.Color), "#80FF0000", out ok);
            Assert.True(ok);
            Assert.Equal(128, red.A);
            Assert.Equal("#80FF0000", ResourceValueConverter.Serialize(typeof(System.Windows.Media.Color), red));
            Assert.Equal("Red", ResourceValueConverter.Serialize(typeof(System.Drawing.Color), System.Drawing.Color.FromArgb(255, 0, 0)));

            var point = (System.Windows.Point)ResourceValueConverter.ParseFromString(typeof(System.Windows.Point), "(3; 4)", out ok);
            Assert.True(ok);
            Assert.Equal(new System.Windows.Point(3, 4), point);
            Assert.Null(ResourceValueConverter.ParseFromString(typeof(System.Windows.Point), "3", out ok));
            Assert.False(ok);

            Assert.Null(ResourceValueConverter.ParseFromString(typeof(int?), "", out ok));
            Assert.True(ok);
            Assert.Null(ResourceValueConverter.ParseFromString(typeof(int), "x", out ok));
            Assert.False(ok);
            Assert.Null(ResourceValueConverter.ParseFromString(typeof(System.Drawing.Color), "red", out ok));
            Assert.False(ok);
            Assert.Equal(Shade.Dark, ResourceValueConverter.ParseFromString(typeof(Shade?), "Dark", out ok));
            Assert.Equal("Dark", ResourceValueConverter.Serialize(typeof(Shade?), (Shade?)Shade.Dark));
        }

        [WpfFact]
        public void ResourceReferenceResolvesOrComesBackAsItIs()
        {
            // The search starts in the entry assembly; without one (a test AppDomain) it gives "".
            bool entry = System.Reflection.Assembly.GetEntryAssembly() != null;
            Assert.Equal(entry ? "DefaultCategory" : "", ResourceValueConverter.LoadResourceString("[res:]DefaultCategory"));
            Assert.Equal(entry ? "[res:]NoSuchKey" : "", ResourceValueConverter.LoadResourceString("[res:]NoSuchKey"));
            string text = "plain";
            Assert.False(ResourceValueConverter.TryResolveResourceReference(ref text));
            Assert.Equal("plain", text);
        }
    }
}
