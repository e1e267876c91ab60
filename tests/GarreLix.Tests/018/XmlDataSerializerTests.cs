using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Text;
using GarreLix.Serialization;
using GarreLix.Serialization.Exceptions;
using GarreLix.Serialization.Xml;
using Xunit;

namespace GarreLix.Tests.Serialization
{
    public enum SerTestLevel { Low, High }

    [DataContract(Name = "SerTestPlace")]
    public class SerTestPlace
    {
        [DataMember] public string City { get; set; }
        [DataMember] public int Zip;
    }

    [DataContract(Name = "SerTestPerson")]
    public class SerTestPerson
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public int Age { get; set; }
        [DataMember] public double Score;
        [DataMember] public SerTestLevel Level { get; set; }
        [DataMember] public SerTestPlace Home { get; set; }
        [DataMember] public SerTestPlace Work { get; set; }
        [DataMember] public List<string> Tags { get; set; }
        [DataMember] public List<SerTestPlace> Visited { get; set; }
        [DataMember] public Dictionary<string, int> Counts { get; set; }
        [DataMember] public Dictionary<string, SerTestPlace> ByName { get; set; }
    }

    [DataContract(Name = "SerTestBroken")]
    public class SerTestBroken
    {
        [DataMember] public Stream Data { get; set; }
    }

    [DataContract(Name = "SerTestEmpty")]
    public class SerTestEmpty { }

    [DataContract(Name = "SerTestHolder")]
    public class SerTestHolder
    {
        [DataMember] public SerTestEmpty First { get; set; }
        [DataMember] public SerTestPlace Place { get; set; }
        [DataMember] public string Name { get; set; }
    }

    public class XmlDataSerializerTests
    {
        static byte[] Write(object graph)
        {
            var ms = new MemoryStream();
            Assert.Equal(SerializeStatus.OK, new XmlDataSerializer().Serialize(ms, graph));
            return ms.ToArray();
        }

        // Reading scans every loaded assembly for the contract names unless DefaultAssembly is set; under
        // Mono the test domain also holds assemblies whose WPF types can't load, so the reads name this one.
        static readonly System.Reflection.Assembly TestTypes = typeof(XmlDataSerializerTests).Assembly;

        static object Read(byte[] data)
        {
            return new XmlDataSerializer { DefaultAssembly = TestTypes }.Deserialize(new MemoryStream(data));
        }

        static SerTestPerson MakePerson()
        {
            var home = new SerTestPlace { City = "Oslo", Zip = 150 };
            var far = new SerTestPlace { City = "Rome", Zip = 100 };
            return new SerTestPerson
            {
                Name = "Ann", Age = 41, Score = 2.5, Level = SerTestLevel.High, Home = home, Work = home,
                Tags = new List<string> { "a", "b" }, Visited = new List<SerTestPlace> { far, home },
                Counts = new Dictionary<string, int> { { "x", 1 }, { "y", 2 } },
                ByName = new Dictionary<string, SerTestPlace> { { "home", home } }
            };
        }

        static void AssertPerson(SerTestPerson p)
        {
            Assert.Equal("Ann", p.Name);
            Assert.Equal(41, p.Age);
            Assert.Equal(2.5, p.Score);
            Assert.Equal(SerTestLevel.High, p.Level);
            Assert.Equal("Oslo", p.Home.City);
            Assert.Equal(150, p.Home.Zip);
            Assert.Same(p.Home, p.Work);
            Assert.Equal(new[] { "a", "b" }, p.Tags);
            Assert.Equal("Rome", p.Visited[0].City);
            Assert.Same(p.Home, p.Visited[1]);
            Assert.Equal(2, p.Counts["y"]);
            Assert.Same(p.Home, p.ByName["home"]);
        }

        [Fact]
        public void ObjectGraphRoundTripsWithSharedReferences()
        {
            AssertPerson(Read(Write(MakePerson())) as SerTestPerson);
        }
    
        [Fact]
        public void GzipWrappedListRoundTripsAndKeepsRepeatedElementsOne()
        {
            var a = new SerTestPlace { City = "A", Zip = 1 };
            var ms = new MemoryStream();
            using (var zip = new GZipStream(ms, CompressionMode.Compress, true))
                Assert.Equal(SerializeStatus.OK, new XmlDataSerializer().Serialize(zip, new List<SerTestPlace> { a, new SerTestPlace { City = "B" }, a }));
            ms.Position = 0;
            var back = new XmlDataSerializer { DefaultAssembly = TestTypes }.Deserialize(new GZipStream(ms, CompressionMode.Decompress)) as List<SerTestPlace>;
            Assert.Equal(3, back.Count);
            Assert.Equal("B", back[1].City);
            Assert.Same(back[0], back[2]);
        }

        [Fact]
        public void ArrayAndDictionaryRootsRoundTrip()
        {
            var p = new SerTestPlace { City = "P", Zip = 7 };
            var array = Read(Write(new[] { p, new SerTestPlace { City = "Q" } })) as SerTestPlace[];
            Assert.Equal(new[] { "P", "Q" }, new[] { array[0].City, array[1].City });

            var simple = Read(Write(new Dictionary<int, SerTestPlace> { { 3, p }, { 4, p } })) as Dictionary<int, SerTestPlace>;
            Assert.Equal(7, simple[3].Zip);
            Assert.Same(simple[3], simple[4]);
            Assert.Empty(Read(Write(new Dictionary<int, SerTestPlace>())) as Dictionary<int, SerTestPlace>);

            var complex = Read(Write(new Dictionary<SerTestPlace, SerTestPlace> { { p, new SerTestPlace { City = "V" } } })) as Dictionary<SerTestPlace, SerTestPlace>;
            var entry = Assert.Single(complex);
            Assert.Equal("P", entry.Key.City);
            Assert.Equal("V", entry.Value.City);
        }

        [Fact]
        public void UnserializableTypesAreReported()
        {
            Assert.Equal(SerializeStatus.UnMarked, new XmlDataSerializer().Serialize(new MemoryStream(), new StringBuilder()));
            Assert.Equal(SerializeStatus.UnMarked, new XmlDataSerializer().Serialize(new MemoryStream(), new List<string> { "x" }));
            Assert.Equal(SerializeStatus.ValueSerializerUnknown, new XmlDataSerializer().Serialize(new MemoryStream(), new Dictionary<object, SerTestPlace>()));
            Assert.Throws<SerializationStateException>(() => new XmlDataSerializer().Serialize(new MemoryStream(), new SerTestBroken()));
        }

        [Fact]
        public void BrokenDocumentsEndInTheSerializerExceptions()
        {
            string xml = Encoding.UTF8.GetString(Write(new SerTestPlace { City = "C", Zip = 5 }));
            Assert.Throws<UnknownContainerException>(() => Read(Encoding.UTF8.GetBytes(xml.Replace("<v>5</v>", "<v>five</v>"))));
            Assert.Throws<UnknownContainerException>(() => Read(Encoding.UTF8.GetBytes(xml.Replace("entry_kind=\"Scalar\"", "entry_kind=\"Unknown\""))));
            string twin = Encoding.UTF8.GetString(Write(new TwinA.SerTestTwin()));
            Assert.Throws<AmbiguousTypeException>(() => Read(Encoding.UTF8.GetBytes(twin)));
        }

        [Fact]
        public void ObjectWithNoMembersDoesNotSwallowTheFollowingNodes()
        {
            var back = Read(Write(new SerTestHolder { First = new SerTestEmpty(), Place = new SerTestPlace { City = "X", Zip = 3 }, Name = "n" })) as SerTestHolder;
            Assert.NotNull(back.First);
            Assert.Equal("X", back.Place.City);
            Assert.Equal(3, back.Place.Zip);
            Assert.Equal("n", back.Name);
        }

        [Fact]
        public void DictionaryRootWithAnEnumKeyRoundTrips()
        {
            var back = Read(Write(new Dictionary<SerTestLevel, SerTestPlace> { { SerTestLevel.High, new SerTestPlace { City = "H" } } }))
                as Dictionary<SerTestLevel, SerTestPlace>;
            Assert.Equal("H", back[SerTestLevel.High].City);
        }

        [Fact]
        public void DocumentReadersReachTheSerializerThroughTheirNames()
        {
            string path = Path.GetTempFileName();
            try
            {
                using (var fs = File.Create(path))
                    new XmlDataSerializer().Serialize(fs, new SerTestPlace { City = "Doc", Zip = 9 });
                var serializer = new XmlDocumentSerializer { DefaultAssembly = TestTypes };
                var viaDocument = ((IDocumentDeserializer)serializer).Deserialize(File.OpenRead(path), -1L) as SerTestPlace;
                var viaSerializer = ((ISerializer)serializer).Deserialize(File.OpenRead(path), -1L) as SerTestPlace;
                Assert.Equal("Doc", viaDocument.City);
                Assert.Equal(9, viaSerializer.Zip);
            }
            finally { File.Delete(path); }
        }
    }
}

namespace GarreLix.Tests.Serialization.TwinA
{
    [DataContract(Name = "SerTestTwin")]
    public class SerTestTwin { [DataMember] public int N; }
}

namespace GarreLix.Tests.Serialization.TwinB
{
    [DataContract(Name = "SerTestTwin")]
    public class SerTestTwin { [DataMember] public int N; }
}
