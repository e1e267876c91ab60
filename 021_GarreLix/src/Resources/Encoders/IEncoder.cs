/*
 * Defines encoder contracts. An IEncoder turns text or bytes into text or bytes using a CipherKey,
 * and declares its input and output DataFormat. Each Encode and Decode overload returns success as
 * a bool and gives its output through an out parameter. IChainedEncoder extends IEncoder with a
 * list of EncodedValue entries, a CodecDirection, an inner encoder and Clone.
 */
using System.Collections.Generic;

namespace GarreLix.Resources.Encoders
{
	#region Interfaces
	public interface IChainedEncoder: IEncoder
	{
		List<EncodedValue>	 Encoders { get; }
		CodecDirection					Direction { get; }
		IEncoder			 Inner { get; }
		IChainedEncoder		 Clone();
	}
	public interface IEncoder
	{
		string ID { get; }

		bool					 IsReversible { get; set; }

		EncodedValue		 Options { get; }
		DataFormat	 InputFormat { get; }
		DataFormat	 OutputFormat { get; }
		bool Encode(CipherKey key, string text, out string encoded);
		bool Encode(CipherKey key, string text, out byte[] encoded);
		bool Encode(CipherKey key, byte[] data, out string encoded);
		bool Encode(CipherKey key, byte[] data, out byte[] encoded);
		bool Decode(CipherKey key, string encoded, out string text);
		bool Decode(CipherKey key, byte[] encoded, out string text);
		bool Decode(CipherKey key, string encoded, out byte[] data);
		bool Decode(CipherKey key, byte[] encoded, out byte[] data);
	}

	#endregion

	#region Enums
	public enum DataFormat
	{
		Text,
		Binary,
		Other
	}

	public enum CodecDirection
	{
		Encoding,
		Decoding,
		Both
	}
	#endregion
}
