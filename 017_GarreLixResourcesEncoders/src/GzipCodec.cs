/*
 * Compresses and decompresses byte arrays in GZIP format using in-memory streams, and stores each
 * result in Options.data when Options is set. The key argument is ignored in both directions.
 */
using System;
using System.Linq;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// A GZIP Compressor
    /// </summary>
    public class GzipCodec : BinaryToBinaryEncoder
    {
        public override string ID
        {
            get { return "GZIP"; }
        }

        public override bool Encode(CipherKey key, byte[] data, out byte[] compressed)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.Compression.GZipStream gzip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress);

            gzip.Write(data, 0, data.Length);
            // Closing the gzip stream writes the trailing GZIP data and also closes ms.
            // MemoryStream.ToArray still works after the stream is closed, so the complete output
            // is read afterwards.
            gzip.Close();

            compressed = ms.ToArray();
            if (Options != null) Options.data = compressed;
            return true;
        }

        public override bool Decode(CipherKey key, byte[] compressed, out byte[] data)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(compressed);
            System.IO.Compression.GZipStream unzip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress);

            System.IO.MemoryStream bufferMs = new System.IO.MemoryStream();
            int read = 0;
            const int chunk = 100;
            byte[] buffer = new byte[chunk];
            ms.Position = 0;
            // The loop reads at most 100 bytes per pass until Read returns 0. For example, 250
            // decompressed bytes arrive as 100, 100 and 50, and then 0 ends the loop. Input that
            // is not valid GZIP makes Read throw.
            while (true)
            {
                int count = unzip.Read(buffer, 0, chunk);
                if (count == 0)
                    break;
                read += count;
                bufferMs.Write(buffer, 0, count);
            }

            data = new byte[bufferMs.Length];
            unzip.Close();
            // GetBuffer can return an array longer than the written data, so only bufferMs.Length
            // bytes are copied.
            Buffer.BlockCopy(bufferMs.GetBuffer(), 0, data, 0, data.Length);
            if (Options != null) Options.data = data;
            return true;
        }
    }
}
