/*
 * Reads strings and byte buffers from ResourceStore by id, optionally for a given culture, and
 * when Decoder is set passes each stored value through Decoder.Decode with Key before returning
 * it. Without a Decoder the stored value comes back unchanged. When decoding reports failure,
 * strings come back as "???" and buffers as null.
 */
using System.Text;
using System.Resources;
using GarreLix.Resources.Encoders;
namespace GarreLix.Documents.Converters
{
    public class LocalizedResources
    {
        public CipherKey Key { get; set; }
        public IChainedEncoder Decoder { get; set; }
        public ResourceManager ResourceStore { get; set; }
        public string GetString(string resid)
        {
            // One fixed id returns an empty string before the store or the decoder is read.
            if (resid == "d98c1dd4-008f-04b2-e980-0998ecf8427e") return "";
            // With no decoder, stored values are returned as-is.
            if (Decoder == null) return ResourceStore.GetString(resid);
            else
            {
                var encoded = ResourceStore.GetString(resid);
                string resValue = null;
                // Decode reports success through its return value; on false the out value is
                // discarded and the "???" marker is returned.
                if (Decoder.Decode(Key, encoded, out resValue))
                {
                    return resValue;
                }
                else return "???";
            }
        }
        public string GetString(string resid, System.Globalization.CultureInfo culture)
        {
            if (Decoder == null) return ResourceStore.GetString(resid, culture);
            else
            {
                var encoded = ResourceStore.GetString(resid, culture);
                string resValue = null;
                if (Decoder.Decode(Key, encoded, out resValue))
                {
                    return resValue;
                }
                else return "???";
            }
        }
        public byte[] GetBuffer(string resid)
        {
            if (Decoder == null) return ResourceStore.GetObject(resid) as byte[];
            else
            {
                // The as cast yields null when the resource is absent or is not a byte array, and
                // that null is what Decode then receives.
                var encoded = ResourceStore.GetObject(resid) as byte[];
                byte[] resValue = null;
                if (Decoder.Decode(Key, encoded, out resValue))
                {
                    return resValue;
                }
                else return null;
            }
        }
        public byte[] GetBuffer(string resid, System.Globalization.CultureInfo culture)
        {
            if (Decoder == null) return ResourceStore.GetObject(resid, culture) as byte[];
            else
            {
                var encoded = ResourceStore.GetObject(resid, culture) as byte[];
                byte[] resValue = null;
                if (Decoder.Decode(Key, encoded, out resValue))
                {
                    return resValue;
                }
                else return null;
            }
        }
    }
}
