using System;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// Convert byte[] data to Base64 string
    /// </summary>
    public class Base64Encoder : BytesToTextCodec
    {
        public override string ID
        {
            get { return "BASE64"; }
        }

        public Base64Encoder()
        {

        }

        public override bool Encode(CryptoKey key, byte[] data, out string text)
        {
            text = Convert.ToBase64String(data);
            if (Result != null) Result.data = text;
            return true;
        }

        public override bool Decode(CryptoKey key, byte[] data, out string text)
        {
            throw new NotSupportedException();
        }
    }
}
