using System;
using System.Text;
using GarreLix.Resources.Encoders;
using GarreLix.Resources.Shared;
using Xunit;

namespace GarreLix.Tests
{
   public class ContentItemTests
   {
      static SecretKey NewKey() => new SecretKey("pass " + Guid.NewGuid(), "salt " + Guid.NewGuid());

      [Fact]
      public void TextItemKeepsItsTextEncodedAndGivesItBack()
      {
	 var item = new TextItem { Key = NewKey(), Encoder = new Base64AesGzipUtf8Encoder(), Decoder = new Base64AesGzipUtf8Decoder() };
	 item.Text = "secret note";

	 Assert.NotEqual("secret note", item.RawText);
	 Assert.Equal("secret note", item.Text);
	 Assert.Equal("UTF8|GZIP|AES|BASE64", item.EncodingName);
	 Assert.Throws<Exception>(() => item.Decoder = new HexGzipDecoder());
      }

      [Fact]
      public void ContentAndMediaItemsEncodeHeldBytesAndDecodeThem()
      {
	 byte[] data = Encoding.UTF8.GetBytes("picture bytes picture bytes");
	 var content = new ContentItem { Key = NewKey(), Decoder = new AesGzipDecodeStep() };
	 content.SetRawBytes(data);
	 content.Encoder = new AesGzipStep();
	 Assert.NotEqual(data, content.EncodedBytes);
	 Assert.Equal(data, content.Data);

	 var media = new MediaItem { Key = content.Key, Encoder = new AesGzipStep(), Decoder = new AesGzipDecodeStep() };
	 media.Data = data;
	 Assert.NotEqual(data, media.EncodedBytes);
	 Assert.Equal(data, media.Data);
	 content.CopyFrom(media);
	 Assert.Equal(data, content.Data);
	 content.ResetEncoding();
	 Assert.Equal(data, content.RawBytes);
	 Assert.Null(content.Decoder);
      }
   }
}
