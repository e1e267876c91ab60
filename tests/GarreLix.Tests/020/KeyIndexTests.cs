using System;
using System.IO;
using GarreLix.FileSystem.Indexing;
using Xunit;

namespace GarreLix.Tests
{
   public class KeyIndexTests
   {
      static byte[] Key(int n) => new byte[] { 0x10, (byte)(n % 3), (byte)n, 0x20, (byte)(n * 7) };

      [Fact]
      public void KeysAndDataPointersSurviveReopeningAndRemoval()
      {
	 string path = Path.GetTempFileName();
	 try {
	    using (var file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite)) {
	       KeyIndex index = KeyIndex.Create(file);
	       for (int n = 0; n < 30; n++)
		  index.Add(new LinkBase { ID = Key(n), TargetOffset = 1000 + n });
	       index.Commit();
	       index.Shutdown();
	    }
	    using (var file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite)) {
	       KeyIndex index = KeyIndex.OpenExisting(file);
	       for (int n = 0; n < 30; n++)
		  Assert.Equal(1000 + n, index.GetEntry(Key(n)).TargetOffset);
	       Assert.False(index.Search(new byte[] { 0x10, 0, 1, 0x20, 0 }));
	       index.Delete(Key(4));
	       index.Delete(Key(0));
	       index.Add(new LinkBase { ID = Key(40), TargetOffset = 1040 });
	       index.Commit();
	       index.Shutdown();
	    }
	    using (var file = new FileStream(path, FileMode.Open, FileAccess.Read)) {
	       KeyIndex index = KeyIndex.OpenExisting(file, true);
	       Assert.Null(index.GetEntry(Key(4)));
	       Assert.Null(index.GetEntry(Key(0)));
	       Assert.Equal(1005, index.GetEntry(Key(5)).TargetOffset);
	       Assert.Equal(1040, index.GetEntry(Key(40)).TargetOffset);
	       int count = 0;
	       for (byte[] id = index.GetFirstId(); id != null; id = index.AdvanceCurrent())
		  count++;
	       Assert.Equal(29, count);
	    }
	 }
	 finally {
	    File.Delete(path);
	 }
      }

      [Fact]
      public void DeletingAKeyAfterALeafSplitKeepsItsNeighbours()
      {
	 int max = KeyIndex.MaxEntriesPerNode;
	 KeyIndex.MaxEntriesPerNode = 4;
	 try {
	    var index = new KeyIndex();
	    for (int n = 0; n < 60; n++)
	       index.Add(new LinkBase { ID = new byte[] { 1, 2, 3, (byte)(n / 8), (byte)n, 0, 0, 0 }, TargetOffset = n });
	    index.Delete(new byte[] { 1, 2, 3, 0, 0, 0, 0, 0 });
	    for (int n = 1; n < 60; n++)
	       Assert.Equal(n, index.GetEntry(new byte[] { 1, 2, 3, (byte)(n / 8), (byte)n, 0, 0, 0 }).TargetOffset);
	 }
	 finally {
	    KeyIndex.MaxEntriesPerNode = max;
	 }
      }
   }
}
