using System;
using System.Reflection;
using GarreLix.Net.Protocols.Ftp;
using Xunit;

namespace GarreLix.Tests
{
   public class FtpEntryTests
   {
      // The entries are built from a list line by an internal constructor, as the assembly itself builds them.
      static T FromLine<T>(string date)
      {
	 var line = new FtpListLine { DateString = date };
	 return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { line }, null);
      }

      [Fact]
      public void FileEntryReportsItsItemsNameAndTheListedTime()
      {
	 var root = new FtpDirectory { Name = "/" };
	 var pub = new FtpDirectory { Name = "pub", Parent = root };
	 var item = new FtpItem { Name = "readme.txt", Parent = pub };
	 pub.Files.Add(item);

	 var entry = FromLine<FtpFileEntry>("2024-03-05 14:30:00");
	 entry.Item = item;

	 Assert.Equal("readme.txt", entry.Name);
	 Assert.Equal("/pub/readme.txt", entry.FullName);
	 Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), entry.LastWriteTime);
	 Assert.Equal(entry.LastWriteTime.ToUniversalTime(), entry.LastWriteTimeUtc);
	 Assert.True(entry.Exists);

	 entry.Delete();
	 Assert.Empty(pub.Files);
      }

      [Fact]
      public void DirectoryEntryDeletesFromItsParentAndLeavesARootAlone()
      {
	 var root = new FtpDirectory { Name = "/" };
	 var pub = new FtpDirectory { Name = "pub", Parent = root };
	 root.Directories.Add(pub);

	 var entry = FromLine<FtpDirectoryEntry>("2023-12-31 23:59:00");
	 entry.Directory = pub;
	 Assert.Equal("pub", entry.Name);
	 Assert.Equal("/pub", entry.FullName);
	 Assert.Equal(new DateTime(2023, 12, 31, 23, 59, 0), entry.LastWriteTime);

	 entry.Delete();
	 Assert.Empty(root.Directories);

	 entry.Directory = root;
	 entry.Delete();
	 Assert.Equal("/", entry.FullName);
      }

      [Fact]
      public void EntryOfAnUnreadableDateFails()
      {
	 var e = Assert.Throws<TargetInvocationException>(() => FromLine<FtpFileEntry>("not a date"));
	 Assert.IsType<FormatException>(e.InnerException);
      }
   }
}
