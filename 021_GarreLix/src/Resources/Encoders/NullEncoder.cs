/*
 * An encoder that encodes nothing: its descriptive properties return fixed values, its settable
 * properties discard what they are given, and each of its eight Encode and Decode overloads throws
 * a plain Exception. It can therefore be listed or inspected as an IEncoder and IChainedEncoder,
 * but never asked to transform data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GarreLix.Resources.Shared;

namespace GarreLix.Resources.Encoders
{
    public class NullEncoder : IChainedEncoder, IEncoder
    {
        #region IEncoder Members

        public string ID
        {
            get { return "."; }
        }

      public CodecDirection Direction
      {
        get { return CodecDirection.Both; }
      }

      public DataFormat InputFormat
      {
        get { return DataFormat.Other; }
      }

      public DataFormat OutputFormat
      {
        get { return DataFormat.Other; }
      }

        /// <summary>
        /// The setter ignores its value, so IsReversible still reads false right after being set to
        /// true.
        /// </summary>
        public bool IsReversible
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        public EncodedValue Options
        {
          get { return null; }
        }

      /// <summary>
      /// A new empty list is built on every read, so items a caller adds to the returned list are
      /// gone on the next read.
      /// </summary>
      public List<EncodedValue> Encoders
      {
        get { return new List<EncodedValue> (); }
      }

        #endregion

        #region Encoding Members

        public bool Encode ( CipherKey key, string text, out string res )
        {
            throw new Exception ( "Invalid operation..." );
        }
        public bool Encode ( CipherKey key, string text, out byte [] res )
        {
            throw new Exception ( "Invalid operation..." );
        }
        public bool Encode ( CipherKey key, byte [] data, out string res )
        {
            throw new Exception ( "Invalid operation..." );
        }
        public bool Encode ( CipherKey key, byte [] data, out byte [] res )
        {
            throw new Exception ( "Invalid operation..." );
        }

        public bool Decode ( CipherKey key, string res, out string text )
        {
            throw new Exception ( "Invalid operation..." );
        }
        public bool Decode ( CipherKey key, byte [] res, out string text )
        {
            throw new Exception ( "Invalid operation..." );
        }
        public bool Decode ( CipherKey key, string res, out byte [] data )
        {
            throw new Exception ( "Invalid operation..." );
        }
        public bool Decode ( CipherKey key, byte [] res, out byte [] data )
        {
            throw new Exception ( "Invalid operation..." );
        }

        /// <summary>
        /// The setter discards its value, so attaching an inner encoder has no effect and the
        /// getter keeps returning null.
        /// </summary>
        public IEncoder Inner
        {
            get { return null; }
            set { }
        }

        #endregion

        #region IChainedEncoder Members

        /// <summary>
        /// Returns null rather than a copy, so code cloning a chain must handle a null result for
        /// this link.
        /// </summary>
        public IChainedEncoder Clone ()
        {
            return null;
        }

        #endregion
    }
}
