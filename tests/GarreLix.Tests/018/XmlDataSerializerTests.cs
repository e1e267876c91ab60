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

    public class XmlDataSerializerTests
    {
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
            var ms = new MemoryStream();
            Assert.Equal(SerializeStatus.OK, new XmlDataSerializer().Serialize(ms, MakePerson()));
            var back = new XmlDataSerializer().Deserialize(new MemoryStream(ms.ToArray())) as SerTestPerson;
            AssertPerson(back);
        }
    }
}
