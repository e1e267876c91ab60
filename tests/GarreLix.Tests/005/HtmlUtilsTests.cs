using GarreLix.FileSystem.UI.FileSystemVShellDB;
using Xunit;

namespace GarreLix.Tests
{
   public class HtmlUtilsTests
   {
      [Fact]
      public void StripEnclosingTagStopsAtSiblingPairs()
      {
	 // After the outer <b> and the last </b> are peeled off, an opening tag follows the last closing one.
	 string html = "<b>x</b><b>y</b>";
	 Assert.True(HtmlUtils.StripEnclosingTag("b", ref html));
	 Assert.Equal("x</b><b>y", html);
      }
   }
}
