using System.Text;

namespace Galrilix.Network.Emails {
	/// <summary>
	/// Represents helper methods for working with byte arrays.
	/// </summary>
	public static class ByteArrayExtensions {
		/// <summary>
		/// Gets a string representation of a byte array.
		/// </summary>
		/// <param name="value">The byte array to convert.</param>
		/// <param name="length">The number of bytes to convert.</param>
		public static string GetString(this byte[] value, int length) {
			// Always decodes as UTF-8 from offset zero; a length beyond the array throws
			// ArgumentOutOfRangeException.
			return Encoding.UTF8.GetString(value, 0, length);
		}

		/// <summary>
		/// Gets a string representation of a byte array.
		/// </summary>
		/// <param name="value">The byte array to convert.</param>
		public static string GetString(this byte[] value) {
			// A null array throws NullReferenceException when Length is read.
			return GetString(value, value.Length);
		}
	}
}
