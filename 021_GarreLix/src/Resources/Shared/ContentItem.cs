/*
 * Stores a content payload as raw bytes that may be held encoded, with Data as the decoded view
 * and EncodedBytes as the stored view. Writes to Data are encoded with Key and then pass through
 * change detection. Reads from Data are decoded, and ResetEncoding returns the bytes to plain
 * form.
 */
using System;
using System.Text;
using GarreLix.Resources.Encoders;
using GarreLix.Resources.Shared;
using System.Xml.Serialization;

namespace GarreLix.Resources.Shared
{
    [Serializable]
    public class ContentItem : ScoredItem, IComparable
    {
        [XmlIgnore]
        [System.Xml.Serialization.SoapIgnore]
        public override GarreLix.Resources.Encoders.IChainedEncoder Encoder
        {
            get
            {
                return base.Encoder;
            }
            set
            {
                // Existing bytes are encoded only when the first encoder is attached. Replacing
                // one encoder with another, or a failed Encode, leaves RawBytes unchanged.
                if (value != null && RawBytes != null && RawBytes.Length > 0)
                {
                    if (Encoder == null)
                    {
                        byte[] temp;
                        if (value.Encode(Key, RawBytes, out temp))
                            RawBytes = temp;
                    }
                }

                base.Encoder = value;
            }
        }

        [XmlIgnore]
        [System.Xml.Serialization.SoapIgnore]
        public byte[] EncodedBytes
        {
            get
            {
                // Every read, including the reads made by Data, sets Accessed to the current UTC
                // time.
                Accessed = DateTime.UtcNow;
                return this.RawBytes;
            }
            set
            {
                // {1,2,3} against {1,2,4} differs at index 2 and sets IsDirty, but null against
                // null does not. RawBytes is replaced only while IsDirty is true, and that
                // includes a flag already set earlier.
                if (RawBytes != null && value != null)
                {
                    if (RawBytes.Length != value.Length) IsDirty = true;
                    else
                    {
                        for (int n = 0; n < value.Length; n++)
                        {
                            if (RawBytes[n] != value[n])
                            {
                                IsDirty = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (RawBytes != null || value != null)
                        IsDirty = true;
                }

                if (IsDirty) RawBytes = value;
            }
        }


        //transactional data - subject to encryption
        [System.Xml.Serialization.XmlIgnore]
        [System.Xml.Serialization.SoapIgnore]
        public byte[] Data
        {
            get
            {
                if (Decoder != null && EncodedBytes != null && EncodedBytes.Length > 0)
                {
                    byte[] temp;
                    // If decoding fails, the stored bytes are returned as they are.
                    if (Decoder.Decode(Key, EncodedBytes, out temp))
                        return temp;
                }
                return EncodedBytes;
            }
            set
            {
                if (Encoder != null && value != null && value.Length > 0)
                {
                    byte[] temp;
                    // A failed encode stores null instead of the plain bytes. Null or empty input
                    // skips the encoder and is stored unchanged.
                    if (Encoder.Encode(Key, value, out temp))
                        EncodedBytes = temp;
                    else
                        EncodedBytes = null;
                }
                else
                    EncodedBytes = value;
            }
        }
        public void SetRawBytes(byte[] value)
        {
            // Writes the field directly, without dirty tracking or the access timestamp.
            this.RawBytes = value;
        }


        private string contentType = "";
        /// <summary>
        /// Unlike MediaItem, assigning a content type here does not raise IsChanged.
        /// </summary>
        public override string ContentType
        {
            get
            {
                return contentType;
            }
            set
            {
                contentType = value;
            }
        }

        public override ContentBase CreateInstance()
        {
            return new ContentItem();
        }

        /// <summary>
        /// The source must be a MediaItem or a ContentItem; any other source makes the cast null
        /// and this throws.
        /// </summary>
        public override void CopyFrom(ContentBase source)
        {
            ContentItem item = source as ContentItem;
            // The copy shares the source's array and is assigned without setting IsDirty. Reading
            // EncodedBytes also stamps the source's Accessed time.
            this.RawBytes = item != null ? item.EncodedBytes : (source as MediaItem).EncodedBytes;
        }

        public override void ResetEncoding()
        {
            if (Decoder != null)
            {
                // Data is read while Decoder and Key are still set. Clearing Encoder afterwards
                // passes null to the override, which encodes nothing.
                this.RawBytes = this.Data;
                Encoder = null;
                Decoder = null;
                Key = null;
            }
        }

        public byte[] RawBytes = null;
    }
}
