using System;
using System.Text;
using GarreLix.Resources.Encoders;
using Xunit;

namespace GarreLix.Tests
{
   public class EncoderChainTests
   {
      static readonly SecretKey Key = new SecretKey("test passphrase " + Guid.NewGuid(), "test salt " + Guid.NewGuid());
      const string Text = "Grüße, world! Grüße, world! Grüße, world!";

      public static TheoryData<IEncoder, IEncoder> Pairs => new TheoryData<IEncoder, IEncoder>
      {
	 { new Base64AesGzipUtf8Encoder(), new Base64AesGzipUtf8Decoder() },
	 { new Base64AesGzipEncoder(), new Base64AesGzipDecoder() },
	 { new Base64GzipUtf8Encoder(), new Base64GzipUtf8Decoder() },
	 { new Base64GzipEncoder(), new Base64GzipDecoder() },
	 { new HexAesGzipEncoder(), new HexAesGzipDecoder() },
	 { new HexGzipEncoder(), new HexGzipDecoder() },
	 { new AesGzipUtf8Encoder(), new AesGzipUtf8Decoder() },
	 { new GzipUtf8Encoder(), new GzipUtf8Decoder() },
	 { new AesGzipStep(), new AesGzipDecodeStep() },
	 { new GzipStep(), new GzipDecodeStep() },
      };

      [Theory]
      [MemberData(nameof(Pairs))]
      public void EveryChainDecodesBackToItsInput(IEncoder encoder, IEncoder decoder)
      {
	 Assert.Equal(encoder.ID, decoder.ID);
	 byte[] bytes = Encoding.UTF8.GetBytes(Text);
	 string text;
	 byte[] data;
	 if (encoder.InputFormat == DataFormat.Text && encoder.OutputFormat == DataFormat.Text) {
	    Assert.True(encoder.Encode(Key, Text, out string encoded));
	    Assert.NotEqual(Text, encoded);
	    Assert.True(decoder.Decode(Key, encoded, out text));
	    Assert.Equal(Text, text);
	 }
	 else if (encoder.InputFormat == DataFormat.Text) {
	    Assert.True(encoder.Encode(Key, Text, out byte[] encoded));
	    Assert.True(decoder.Decode(Key, encoded, out text));
	    Assert.Equal(Text, text);
	 }
	 else if (encoder.OutputFormat == DataFormat.Text) {
	    Assert.True(encoder.Encode(Key, bytes, out string encoded));
	    Assert.True(decoder.Decode(Key, encoded, out data));
	    Assert.Equal(bytes, data);
	 }
	 else {
	    Assert.True(encoder.Encode(Key, bytes, out byte[] encoded));
	    Assert.NotEqual(bytes, encoded);
	    Assert.True(decoder.Decode(Key, encoded, out data));
	    Assert.Equal(bytes, data);
	 }
      }

      [Fact]
      public void AesNeedsTheSameKeyAndChainsRefuseTheOtherDirection()
      {
	 var encoder = new Base64AesGzipUtf8Encoder();
	 Assert.Equal("UTF8|GZIP|AES|BASE64", encoder.ID);
	 Assert.True(encoder.Encode(Key, Text, out string encoded));
	 Assert.ThrowsAny<Exception>(() => new Base64AesGzipUtf8Decoder().Decode(new SecretKey("other", "key"), encoded, out string _));
	 Assert.Throws<NotSupportedException>(() => encoder.Decode(Key, encoded, out string _));
      }
   }
}
