using GarreLix.Resources.Shared;
using Xunit;

namespace GarreLix.Tests
{
   public class CryptoUtilTests
   {
      [Fact]
      public void HashesNormalizedTextAsMd5Hex()
      {
	 Assert.Equal("900150983cd24fb0d6963f7d28e17f72", CryptoUtil.HashText("abc"));

	 string text = " \t\\\"a\\\\n\\tb\t";
	 string hash = CryptoUtil.HashNormalizedText(ref text, out byte[] data);
	 Assert.Equal("\"a\\n b", text);
	 Assert.Equal(CryptoUtil.HashText(text), hash);
	 Assert.Equal(data, CryptoUtil.FromHex(hash));
      }
   }
}
