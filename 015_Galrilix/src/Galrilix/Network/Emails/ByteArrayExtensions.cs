using System.Text;

namespace Galrilix.Network.Emails {
	/// <summary>Byte Array <see langword="extension" />s.</summary>
	public static class ByteArrayExtensions {
		/// <summary>Converts the byte arry to a string.</summary>
		/// <param name="bytes">the byte array to convert.</param>
		/// <param name="count">the number of items to convert.</param>
		/// <returns>the string represented by the given bytes.</returns>
		public static string GetString(this byte[] bytes, int count) => Encoding.UTF8.GetString(bytes, 0, count);
		/// <summary>Converts the byte arry to a string.</summary>
		/// <param name="bytes">the byte array to convert.</param>
		/// <returns>the string represented by the given bytes.</returns>
		public static string GetString(this byte[] bytes) => bytes.GetString(bytes.Length);
	}
}
