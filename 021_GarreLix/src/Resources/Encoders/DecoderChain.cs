using System;
using System.Security;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace GarreLix.Resources.Encoders
{
	/// <summary>
	/// Decodes with the transformer first, then passes its output to InnerEncoder, the rest of the
	/// chain. Direction is always Decoding.
	/// </summary>
	public class DecoderChain<T, C> : EncoderWrapper<T, C> where T : class, IEncoder, new()
	                                                       where C : class, IChainedEncoder
	{
		protected T transformer;

		public override CodecDirection Direction
		{
			get { return CodecDirection.Decoding; }
		}

		public override DataFormat InputFormat
		{
			get { return transformer.InputFormat; }
		}

		public override DataFormat OutputFormat
		{
			// A chain's output is whatever its last stage produces.
			get { return InnerEncoder==null?transformer.OutputFormat: InnerEncoder.OutputFormat; }
		}

		public override EncodedValue Options
		{
			get { return null; }
		}

		public override List<EncodedValue> Encoders
		{
			get
			{
				// Lists the transformer's options followed by those of the inner chain. A
				// non-reversible transformer yields an empty list, and inner stages are omitted
				// too.
				if (transformer.IsReversible)
				{
					List<EncodedValue> list = new List<EncodedValue>();
					list.Add(transformer.Options);
					if (p != null)
						list.AddRange(p.Encoders.ToArray());
					return list;
				}
				else
				{
					return new List<EncodedValue>();
				}
			}
		}

		private C p = default(C);

		public DecoderChain()
		{
		}

		public DecoderChain(T encoder)
		{
			this.transformer = encoder;
		}

		public DecoderChain(C chain)
		{
			InnerEncoder = chain;
		}

		/// <summary>
		/// The transformer must output what the chain's first stage takes. The InnerEncoder setter
		/// then checks the chain's input format and direction as well.
		/// </summary>
		public DecoderChain(T encoder, C chain)
		{
			this.transformer = encoder;
			if (this.transformer.OutputFormat != chain.Inner.InputFormat)
				throw new Exception("The current chain: <" + chain.GetType().FullName + "> is incompatible with the transformer: " + encoder.GetType().FullName + ">");
			InnerEncoder = chain;
		}

		public override string ID
		{
			get
			{
				// Inner IDs come first and are joined by "|". An inner chain "B" around
				// transformer "A" gives "B|A".
				string name = "";
				if (InnerEncoder != null)
					name = InnerEncoder.ID + "|";
				name += transformer.ID;
				return name;
			}
		}

		#region T to C conversions
		/// <summary>
		/// Routing follows the transformer's output format: text goes to the inner string overload,
		/// binary to the byte overload. Any other format fails with null output. A failing first
		/// stage returns false without calling the inner chain.
		/// </summary>
		public override bool Decode(CipherKey key, string text_to_transform, out string text)
		{
			if (InnerEncoder != null)
			{
				switch (transformer.OutputFormat)
				{
					case DataFormat.Text:
						if (!transformer.Decode(key, text_to_transform, out text_to_transform))
						{
							text = null;
							return false;
						}
						return InnerEncoder.Decode(key, text_to_transform, out text);
					case DataFormat.Binary:
						byte[] data;
						if (!transformer.Decode(key, text_to_transform, out data))
						{
							text = null;
							return false;
						}
						return InnerEncoder.Decode(key,data,out text);
					default:
						text = null;
						return false;
				}
			}
			else
				return transformer.Decode(key, text_to_transform, out text);
		}

		/// <summary>
		/// Same routing as the string-input overload, starting from bytes.
		/// </summary>
		public override bool Decode(CipherKey key, byte[] data_to_transform, out string text)
		{
			byte[] data;
			if (InnerEncoder != null)
			{
				switch (transformer.OutputFormat)
				{
					case DataFormat.Text:
						if (!transformer.Decode(key, data_to_transform, out text))
						{
							text = null;
							return false;
						}
						return InnerEncoder.Decode(key, text, out text);
					case DataFormat.Binary:
						if (!transformer.Decode(key, data_to_transform, out data))
						{
							text = null;
							return false;
						}
						return InnerEncoder.Decode(key, data, out text);
					default:
						text = null;
						return false;
				}
			}
			else
				return transformer.Decode(key, data_to_transform, out text);
		}

		/// <summary>
		/// Same routing, with the final result returned as bytes.
		/// </summary>
		public override bool Decode(CipherKey key, string text_to_transform, out byte[] data)
		{
			string text;
			if (InnerEncoder != null)
			{
				switch (transformer.OutputFormat)
				{
					case DataFormat.Text:
						if (!transformer.Decode(key, text_to_transform, out text))
						{
							data = null;
							return false;
						}
						return InnerEncoder.Decode(key, text, out data);
					case DataFormat.Binary:
						if (!transformer.Decode(key, text_to_transform, out data))
						{
							data = null;
							return false;
						}
						return InnerEncoder.Decode(key,data,out data);
					default:
						data = null;
						return false;
				}
			}
			else
				return transformer.Decode(key, text_to_transform, out data);
		}

		public override bool Decode(CipherKey key, byte[] data_to_transform, out byte[] data)
		{
			string text;
			if (InnerEncoder != null)
			{
				switch (transformer.OutputFormat)
				{
					case DataFormat.Text:
						if (!transformer.Decode(key, data_to_transform, out text))
						{
							data = null;
							return false;
						}
						return InnerEncoder.Decode(key, text, out data);
					case DataFormat.Binary:
						if (!transformer.Decode(key, data_to_transform, out data))
						{
							data = null;
							return false;
						}
						return InnerEncoder.Decode(key, data, out data);
					default:
						data = null;
						return false;
				}
			}
			else
				return transformer.Decode(key, data_to_transform, out data);
		}
		#endregion

		public override IEncoder Inner
		{
			get { return transformer; }
			set
			{
				// With an inner chain attached, the new transformer must output what the chain
				// takes. In decoding direction, it must also match the chain's first stage.
				this.transformer = value as T;
				if (InnerEncoder != null)
				{
					if (this.transformer.OutputFormat != InnerEncoder.InputFormat)
						throw new Exception("The current type: <" + value.GetType().FullName + "> is incompatible with the existing chain: " + InnerEncoder.GetType( ) + ">");
					if (Direction == CodecDirection.Decoding && this.transformer.OutputFormat != InnerEncoder.Inner.InputFormat)
						throw new Exception("The current type: <" + value.GetType().FullName + "> is incompatible with the existing chain: " + InnerEncoder.GetType().FullName + ">");
				}
			}
		}

		protected override C InnerEncoder
		{
			get { return p; }
			set
			{
				// Null detaches the inner chain. A non-null chain must accept the transformer's
				// output and share this chain's Direction. The format check is skipped while no
				// transformer is set, as in the chain-only constructor.
				if (value != null)
				{
					if (this.transformer != null && transformer.OutputFormat != value.InputFormat)
						throw new Exception("The current chain: <" + value.GetType().FullName + "> is incompatible with the existing transformer: " + transformer.GetType().FullName + ">");
					if (value.Direction != Direction)
						throw new Exception("The current chain: <" + GetType().FullName + "> is incompatible with the extension: " + value.GetType().FullName + ">");
				}
				p = value;
			}
		}

		/// <summary>
		/// A decoder chain only decodes; the encoder chains run the other direction.
		/// </summary>
		public override bool Encode(CipherKey key, string text, out string encoded) { throw new NotSupportedException(); }
		public override bool Encode(CipherKey key, string text, out byte[] encoded) { throw new NotSupportedException(); }
		public override bool Encode(CipherKey key, byte[] data, out string encoded) { throw new NotSupportedException(); }
		public override bool Encode(CipherKey key, byte[] data, out byte[] encoded) { throw new NotSupportedException(); }

		public override IChainedEncoder Clone()
		{
			return (IChainedEncoder)MemberwiseClone();
		}
	}
}
