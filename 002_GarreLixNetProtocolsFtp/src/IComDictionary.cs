/*
 * Declares a COM collection interface whose members are bound by dispatch id.
 */
using System.Runtime.InteropServices;

namespace GarreLix.Net.Protocols.Ftp
{
	[Guid("A4C46780-499F-101B-BB78-00AA00383CBB")]
	public interface IComDictionary
	{
		/// <summary>
		/// Dispatch id 0 makes Item the default member.
		/// </summary>
		[DispId(0)]
		object Item([In] ref object Index);
		[DispId(1)]
		void Add([In] ref object Item, [In][Optional] ref object Key, [In][Optional] ref object Before, [In][Optional] ref object After);
		[DispId(2)]
		int Count();
		[DispId(3)]
		void Remove([In] ref object Index);
		/// <summary>
		/// Dispatch id -4 is the standard new-enum id, which lets COM callers use for-each over the
		/// collection.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		object GetEnumerator();
	}
}
