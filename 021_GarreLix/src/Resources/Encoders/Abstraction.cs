using System;
using System.Collections.Generic;

namespace GarreLix.Resources.Encoders
{
    /// <summary>
    /// The class of encoder between Text and Text
    /// </summary>
    public abstract class TextToTextEncoder : IEncoder
    {
        /// <summary>
        /// The encoder identifier
        /// </summary>
        public abstract string ID
        {
            get;
        }

        /// <summary>
        /// The encoding
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="text">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public abstract bool Encode(CipherKey key, string text, out string encoded);

        /// <summary>
        /// The decoding
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="text">the decoded data</param>
        /// <returns></returns>
        public abstract bool Decode(CipherKey key, string encoded, out string text);

        /// <summary>
        /// The input format
        /// </summary>
        public DataFormat InputFormat
        {
            get
            {
                return DataFormat.Text;
            }
        }

        /// <summary>
        /// The output format
        /// </summary>
        public DataFormat OutputFormat
        {
            get
            {
                return DataFormat.Text;
            }
        }
        #region Common
        /// <summary>
        /// Not supported by this type, the method for encoding the text to bytes
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="text">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public bool Encode(CipherKey key, string text, out byte[] encoded)
        {
            // Each overload outside this class's text-to-text pair throws, so callers must pick
            // the overload that matches InputFormat and OutputFormat.
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for encoding the bytes to text
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="data">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public bool Encode(CipherKey key, byte[] data, out string encoded)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for encoding the bytes to bytes
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="data">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public bool Encode(CipherKey key, byte[] data, out byte[] encoded)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for decoding the bytes to text
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="text">the decoded data</param>
        /// <returns></returns>
        public bool Decode(CipherKey key, byte[] encoded, out string text)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }
        /// <summary>
        /// Not supported by this type, the method for decoding the text to bytes
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="data">the decoded data</param>
        /// <returns></returns>
        public bool Decode(CipherKey key, string encoded, out byte[] data)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for decoding the bytes to bytes
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="data">the decoded data</param>
        /// <returns></returns>
        public bool Decode(CipherKey key, byte[] encoded, out byte[] data)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// The poiter of the next encoder
        /// </summary>
        protected EncodedValue chain = null;

        /// <summary>
        /// If it use the next encoder
        /// </summary>
        public bool IsReversible
        {
            get
            {
                // Chaining is on exactly when a chain node exists, so IsReversible and Options
                // stay in step.
                return !(chain == null);
            }
            set
            {
                if (value)
                {
                    // Enabling always creates a new chain node that points back to this encoder,
                    // replacing any earlier chain and its settings.
                    chain = new EncodedValue();
                    chain.Transformer = this;
                }
                else chain = null;
            }
        }

        /// <summary>
        /// The next encoder of this chain
        /// </summary>
        public EncodedValue Options
        {
            get
            {
                return chain;
            }
        }
        #endregion
    }

    /// <summary>
    /// The class of encoder between Text and Binary
    /// </summary>
    public abstract class TextToBinaryEncoder : IEncoder
    {
        /// <summary>
        /// The encoder identifier
        /// </summary>
        public abstract string ID
        {
            get;
        }

        /// <summary>
        /// The encoding
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="text">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public abstract bool Encode(CipherKey key, string text, out byte[] encoded);

        /// <summary>
        /// The decoding
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="data">the decoded data</param>
        /// <returns></returns>
        public abstract bool Decode(CipherKey key, string encoded, out byte[] data);

        /// <summary>
        /// The input format
        /// </summary>
        public DataFormat InputFormat
        {
            get
            {
                return DataFormat.Text;
            }
        }

        /// <summary>
        /// The output format
        /// </summary>
        public DataFormat OutputFormat
        {
            get
            {
                return DataFormat.Binary;
            }
        }

        #region Common

        /// <summary>
        /// Not supported by this type, the method for encoding the text to text
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="text">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public bool Encode(CipherKey key, string text, out string encoded)
        {
            // Each overload outside this class's text-to-binary pair throws; only Encode from
            // string to bytes and Decode from string to bytes are implemented by subclasses.
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for encoding the bytes to text
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="data">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public bool Encode(CipherKey key, byte[] data, out string encoded)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for encoding the bytes to bytes
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="data">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public bool Encode(CipherKey key, byte[] data, out byte[] encoded)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for decoding the text to text
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="text">the decoded data</param>
        /// <returns></returns>
        public bool Decode(CipherKey key, string encoded, out string text)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for decoding the bytes to text
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="text">the decoded data</param>
        /// <returns></returns>
        public bool Decode(CipherKey key, byte[] encoded, out string text)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for decoding the bytes to bytes
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="data">the decoded data</param>
        /// <returns></returns>
        public bool Decode(CipherKey key, byte[] encoded, out byte[] data)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// The poiter of the next encoder
        /// </summary>
        protected EncodedValue chain = null;

        /// <summary>
        /// If it use the next encoder
        /// </summary>
        public bool IsReversible
        {
            get
            {
                return !(chain == null);
            }
            set
            {
                if (value)
                {
                    // Enabling always replaces any earlier chain node with a new one that points
                    // back to this encoder; disabling drops it.
                    chain = new EncodedValue();
                    chain.Transformer = this;
                }
                else chain = null;
            }
        }

        /// <summary>
        /// The next encoder of this chain
        /// </summary>
        public EncodedValue Options
        {
            get
            {
                return chain;
            }
        }
        #endregion

    }

    /// <summary>
    /// The class of encoder between Binary and Text
    /// </summary>
    public abstract class BinaryToTextEncoder : IEncoder
    {
        /// <summary>
        /// The encoder identifier
        /// </summary>
        public abstract string ID
        {
            get;
        }

        /// <summary>
        /// The method of encoding
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="data">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public abstract bool Encode(CipherKey key, byte[] data, out string encoded);

        /// <summary>
        /// The method of decoding
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="text">the decoded data</param>
        /// <returns></returns>
        public abstract bool Decode(CipherKey key, byte[] encoded, out string text);

        /// <summary>
        /// The input format
        /// </summary>
        public DataFormat InputFormat
        {
            get
            {
                return DataFormat.Binary;
            }
        }

        /// <summary>
        /// The output format
        /// </summary>
        public DataFormat OutputFormat
        {
            get
            {
                return DataFormat.Text;
            }
        }

        #region Common

        /// <summary>
        /// Not supported by this type, the method for encoding the text to text
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="text">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public bool Encode(CipherKey key, string text, out string encoded)
        {
            // Each overload outside this class's binary-to-text pair throws, so callers must match
            // the formats first.
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for encoding the text to bytes
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="text">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public bool Encode(CipherKey key, string text, out byte[] encoded)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for encoding the bytes to bytes
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="data">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public bool Encode(CipherKey key, byte[] data, out byte[] encoded)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for decoding the text to text
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="text">the decoded data</param>
        /// <returns></returns>
        public bool Decode(CipherKey key, string encoded, out string text)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for decoding the text to bytes
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="data">the decoded data</param>
        /// <returns></returns>
        public bool Decode(CipherKey key, string encoded, out byte[] data)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for decoding the bytes to bytes
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="data">the decoded data</param>
        /// <returns></returns>
        public bool Decode(CipherKey key, byte[] encoded, out byte[] data)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// The poiter of the next encoder
        /// </summary>
        protected EncodedValue chain = null;

        /// <summary>
        /// If it use the next encoder
        /// </summary>
        public bool IsReversible
        {
            get
            {
                return !(chain == null);
            }
            set
            {
                if (value)
                {
                    // Enabling always replaces any earlier chain node with a new one that points
                    // back to this encoder; disabling drops it.
                    chain = new EncodedValue();
                    chain.Transformer = this;
                }
                else chain = null;
            }
        }

        /// <summary>
        /// The next encoder of this chain
        /// </summary>
        public EncodedValue Options
        {
            get
            {
                return chain;
            }
        }
        #endregion
    }

    /// <summary>
    /// The class of encoder between Binary and Binary
    /// </summary>
    public abstract class BinaryToBinaryEncoder : IEncoder
    {
        /// <summary>
        /// The encoder identifier
        /// </summary>
        public abstract string ID
        {
            get;
        }

        /// <summary>
        /// The method of encoding
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="data">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public abstract bool Encode(CipherKey key, byte[] data, out byte[] encoded);

        /// <summary>
        /// The method of decoding
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="data">the decoded data</param>
        /// <returns></returns>
        public abstract bool Decode(CipherKey key, byte[] encoded, out byte[] data);


        /// <summary>
        /// The input format
        /// </summary>
        public DataFormat InputFormat
        {
            get
            {
                return DataFormat.Binary;
            }
        }

        /// <summary>
        /// The output format
        /// </summary>
        public DataFormat OutputFormat
        {
            get
            {
                return DataFormat.Binary;
            }
        }

        #region Common
        /// <summary>
        /// Not supported by this type, the method for encoding the text to text
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="text">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public bool Encode(CipherKey key, string text, out string encoded)
        {
            // Each overload outside this class's binary-to-binary pair throws, so callers must
            // match the formats first.
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for encoding the text to bytes
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="text">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public bool Encode(CipherKey key, string text, out byte[] encoded)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for encoding the bytes to text
        /// </summary>
        /// <param name="key">the key as the parameter of encoding</param>
        /// <param name="data">the data that need to be encoded (raw form)</param>
        /// <param name="encoded">the encoded data</param>
        /// <returns></returns>
        public bool Encode(CipherKey key, byte[] data, out string encoded)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for decoding the text to text
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="text">the decoded data</param>
        /// <returns></returns>
        public bool Decode(CipherKey key, string encoded, out string text)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for decoding the bytes to text
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="text">the decoded data</param>
        /// <returns></returns>
        public bool Decode(CipherKey key, byte[] encoded, out string text)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// Not supported by this type, the method for decoding the text to bytes
        /// </summary>
        /// <param name="key">the key as the parameter of decoding</param>
        /// <param name="encoded">the data that need to be decoded (encoded form)</param>
        /// <param name="data">the decoded data</param>
        /// <returns></returns>
        public bool Decode(CipherKey key, string encoded, out byte[] data)
        {
            throw new Exception("The present method is not for this type: " + this.GetType().FullName);
        }

        /// <summary>
        /// The poiter of the next encoder
        /// </summary>
        protected EncodedValue chain = null;

        /// <summary>
        /// If it use the next encoder
        /// </summary>
        public bool IsReversible
        {
            get
            {
                return !(chain == null);
            }
            set
            {
                if (value)
                {
                    // Enabling always replaces any earlier chain node with a new one that points
                    // back to this encoder; disabling drops it.
                    chain = new EncodedValue();
                    chain.Transformer = this;
                }
                else chain = null;
            }
        }

        /// <summary>
        /// The next encoder of this chain
        /// </summary>
        public EncodedValue Options
        {
            get
            {
                return chain;
            }
        }
        #endregion
    }

    /// <summary>
    /// The wrapper of an encoder with an optional inner chained encoder
    /// </summary>
    /// <typeparam name="TEncoder">the type of the wrapped encoder</typeparam>
    /// <typeparam name="TChained">the type of the inner chained encoder</typeparam>
    public abstract class EncoderWrapper<TEncoder, TChained> : EncodingStep, IChainedEncoder, IEncoder
        where TEncoder : class, IEncoder, new()
        where TChained : class, IChainedEncoder
    {
        /// <summary>
        /// The encoder identifier
        /// </summary>
        public abstract string ID
        {
            get;
        }

        /// <summary>
        /// The codec direction
        /// </summary>
        public abstract CodecDirection Direction
        {
            get;
        }

        /// <summary>
        /// The input format
        /// </summary>
        public abstract DataFormat InputFormat
        {
            get;
        }

        /// <summary>
        /// The output format
        /// </summary>
        public abstract DataFormat OutputFormat
        {
            get;
        }

        /// <summary>
        /// The next encoder of this chain
        /// </summary>
        public abstract EncodedValue Options
        {
            get;
        }

        /// <summary>
        /// The encoders of this chain
        /// </summary>
        public abstract List<EncodedValue> Encoders
        {
            get;
        }

        /// <summary>
        /// The wrapped encoder
        /// </summary>
        public abstract IEncoder Inner
        {
            get;
            set;
        }

        /// <summary>
        /// Creates a copy of this encoder
        /// </summary>
        /// <returns></returns>
        public abstract IChainedEncoder Clone();

        /// <summary>
        /// The inner chained encoder
        /// </summary>
        protected abstract TChained InnerEncoder
        {
            get;
            set;
        }

        /// <summary>
        /// If it use the next encoder
        /// </summary>
        public bool IsReversible
        {
            get
            {
                // Reading the flag reports only the wrapped encoder; the inner chained encoder is
                // not consulted.
                return Inner.IsReversible;
            }
            set
            {
                // The wrapped encoder is always updated first; the inner chained encoder is
                // updated only if one is set, so both stay in step.
                Inner.IsReversible = value;

                if (InnerEncoder != null)
                {
                    TChained innerEncoder = InnerEncoder;
                    innerEncoder.IsReversible = value;
                }
            }
        }

        /// <summary>
        /// Creates the wrapper with a new wrapped encoder
        /// </summary>
        public EncoderWrapper()
        {
            // Runs the abstract Inner setter during construction, so a subclass setter must not
            // depend on that subclass's own constructor having run yet.
            Inner = new TEncoder();
            InnerEncoder = default(TChained);
        }

        /// <summary>
        /// Sets the inner chained encoder
        /// </summary>
        /// <param name="encoder">the inner chained encoder</param>
        public void SetInnerEncoder(IChainedEncoder encoder)
        {
            // An encoder that is not a TChained becomes null rather than throwing, which silently
            // clears the inner chained encoder.
            InnerEncoder = encoder as TChained;
        }

        /// <summary>
        /// The method for encoding the text to text
        /// </summary>
        public abstract bool Encode(CipherKey key, string text, out string encoded);

        /// <summary>
        /// The method for encoding the text to bytes
        /// </summary>
        public abstract bool Encode(CipherKey key, string text, out byte[] encoded);

        /// <summary>
        /// The method for encoding the bytes to text
        /// </summary>
        public abstract bool Encode(CipherKey key, byte[] data, out string encoded);

        /// <summary>
        /// The method for encoding the bytes to bytes
        /// </summary>
        public abstract bool Encode(CipherKey key, byte[] data, out byte[] encoded);

        /// <summary>
        /// The method for decoding the text to text
        /// </summary>
        public abstract bool Decode(CipherKey key, string encoded, out string text);

        /// <summary>
        /// The method for decoding the bytes to text
        /// </summary>
        public abstract bool Decode(CipherKey key, byte[] encoded, out string text);

        /// <summary>
        /// The method for decoding the text to bytes
        /// </summary>
        public abstract bool Decode(CipherKey key, string encoded, out byte[] data);

        /// <summary>
        /// The method for decoding the bytes to bytes
        /// </summary>
        public abstract bool Decode(CipherKey key, byte[] encoded, out byte[] data);
    }
}
