using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using GarreLix.Serialization;
using GarreLix.Serialization.Xml;
using Xunit;

namespace GarreLix.Tests.Serialization
{
    [DataContract(Name = "SerMendRoute")]
    public class SerMendRoute
    {
        [DataMember] public List<SerTestPlace> Stops { get; set; }
        [DataMember] public SerTestPlace[] Ends { get; set; }
        [DataMember] public IDictionary<string, int> Counts { get; set; }
        [DataMember] public string Name { get; set; }
    }

    [DataContract(Name = "SerMendOptional")]
    public class SerMendOptional : IExportOptions
    {
        [DataMember] public string City { get; set; }
        public DataExportMode ExportMode { get; set; }
        public string ExportFileName { get; set; }
    }

    public class CollectionRoundTripTests
    {
        static readonly System.Reflection.Assembly TestTypes = typeof(CollectionRoundTripTests).Assembly;

        static object RoundTrip(object graph)
        {
            var ms = new MemoryStream();
            Assert.Equal(SerializeStatus.OK, new XmlDataSerializer().Serialize(ms, graph));
            return new XmlDataSerializer { DefaultAssembly = TestTypes }.Deserialize(new MemoryStream(ms.ToArray()));
        }

        [Fact]
        public void NullEntriesInObjectListsKeepTheirPlaces()
        {
            var b = new SerTestPlace { City = "B" };
            var back = RoundTrip(new SerMendRoute { Stops = new List<SerTestPlace> { new SerTestPlace { City = "A" }, null, b }, Ends = new[] { null, b }, Name = "r" }) as SerMendRoute;
            Assert.Equal(3, back.Stops.Count);
            Assert.Null(back.Stops[1]);
            Assert.Equal("B", back.Stops[2].City);
            Assert.Equal(2, back.Ends.Length);
            Assert.Null(back.Ends[0]);
            Assert.Same(back.Stops[2], back.Ends[1]);
            Assert.Equal("r", back.Name);

            var root = RoundTrip(new List<SerTestPlace> { new SerTestPlace { City = "A" }, null }) as List<SerTestPlace>;
            Assert.Equal(2, root.Count);
            Assert.Null(root[1]);
        }

        [Fact]
        public void MemberDeclaredAsDictionaryInterfaceRoundTrips()
        {
            var back = RoundTrip(new SerMendRoute { Counts = new Dictionary<string, int> { { "x", 1 }, { "y", 2 } }, Name = "r" }) as SerMendRoute;
            Assert.Equal(2, back.Counts["y"]);
            Assert.Equal("r", back.Name);
        }

        [Fact]
        public void NullValuesInRootDictionariesRoundTrip()
        {
            var simple = RoundTrip(new Dictionary<string, SerTestPlace> { { "a", new SerTestPlace { City = "A" } }, { "n", null } }) as Dictionary<string, SerTestPlace>;
            Assert.Equal("A", simple["a"].City);
            Assert.Null(simple["n"]);
            var complex = RoundTrip(new Dictionary<SerTestPlace, SerTestPlace> { { new SerTestPlace { City = "K" }, null } }) as Dictionary<SerTestPlace, SerTestPlace>;
            Assert.Null(Assert.Single(complex).Value);
        }

        [Fact]
        public void SkippedLastRootElementKeepsTheOthers()
        {
            var back = RoundTrip(new List<SerMendOptional> { new SerMendOptional { City = "A" }, new SerMendOptional { City = "S", ExportMode = DataExportMode.Skip } }) as List<SerMendOptional>;
            Assert.Equal("A", Assert.Single(back).City);
        }
    }
}
