/*
 * Holds a media payload as raw bytes that may be stored encoded, with Data as the decoded view and
 * EncodedBytes as the stored view, which tracks changes and access time. Setting the first encoder
 * encodes bytes already held. Writes to Data are encoded with Key before they are stored, reads
 * are decoded, and ResetEncoding returns the bytes to plain form.
 */
using System;
using System.Text;
using GarreLix.Resources.Encoders;
using GarreLix.Resources.Shared;

namespace GarreLix.Resources.Shared
{
    [Serializable]
    public class MediaItem : ContentBase
    {
        [System.Xml.Serialization.SoapIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public override GarreLix.Resources.Encoders.IChainedEncoder Encoder
        {
            get
            {
                return base.Encoder;
            }
            set
            {
                // Bytes are encoded only when an encoder is attached where none was set. Swapping
                // encoders, or a failed Encode, leaves RawBytes as it was.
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

        [System.Xml.Serialization.SoapIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public byte[] EncodedBytes
        {
            get
            {
                // Each read, including the reads made by Data, sets Accessed to the current UTC
                // time.
                Accessed = DateTime.UtcNow;
                return this.RawBytes;
            }
            set
            {
                // Length is checked before content, so {1,2} against {1,2,0} is dirty without a
                // byte loop, and a change between null and non-null also counts. The field is
                // replaced only while IsDirty is true.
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
                    if (Decoder.Decode(Key, EncodedBytes, out temp))
                        return temp;
                }
                return EncodedBytes;
            }
            set
            {
                // Null or empty values skip the encoder, and a failed encode stores null.
                if (Encoder != null && value != null && value.Length > 0)
                {
                    byte[] temp;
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
            this.RawBytes = value;
        }


        private string contentType = "";
        public override string ContentType
        {
            get
            {
                return contentType;
            }
            set
            {
                // IsChanged is raised only when the value really differs, so assigning the same
                // content type leaves it unchanged.
                if (contentType != value)
                {
                    contentType = value;
                    IsChanged = true;
                }
            }
        }

        public override ContentBase CreateInstance()
        {
            return new MediaItem();
        }

        public override void CopyFrom(ContentBase source)
        {
            // Shares the source's byte array without setting IsDirty, and the read updates the
            // source's Accessed time.
            this.RawBytes = (source as MediaItem).EncodedBytes;
        }

        public override void ResetEncoding()
        {
            if (Decoder != null)
            {
                // This must run before Decoder and Key are cleared, because Data needs them to
                // decode. Clearing Encoder afterwards encodes nothing.
                this.RawBytes = this.Data;
                Encoder = null;
                Decoder = null;
                Key = null;
            }
        }

        public byte[] RawBytes = null;
    }
}
