using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;


namespace GarreLix.FileSystem.VShell.PInvokes
{
	/// <summary>Class to get network resources by making calls to the <strong>WNetOpenEnum</strong> function and then using <strong>WNetEnumResource</strong> as necessary.</summary>
	public static class MprInterop
	{
		/// <summary>The WNetEnumResource function continues a network-resource enumeration started by the WNetOpenEnum function.</summary>
		/// <param name="hEnum">Handle of an open enumeration returned by the WNetOpenEnum function.</param>
		/// <param name="lpcCount">Pointer to a variable that specifies the number of entries requested.</param>
		/// <param name="lpBuffer">
		/// Pointer to a buffer used to pass back information about the enumerated NETRESOURCE structures. The buffer contain an array of NETRESOURCE structures.
		/// The buffer is valid until the next call on the same enumeration handle.
		/// </param>
		/// <param name="lpBufferSize">Pointer to a DWORD that receives the size in bytes of the buffer specified by the lpBuffer parameter.</param>
		/// <returns>
		/// If the function succeeds, the return value is NO_ERROR. If the function fails, the return value can be one of the following error codes:
		/// ERROR_INVALID_HANDLE
		/// The provided handle is invalid for this enumeration.
		/// ERROR_NO_NETWORK
		/// A network is not present.
		/// ERROR_EXTENDED_ERROR
		/// A network-specific error occurred.
		/// </returns>
		[DllImport("mpr.dll", CharSet = CharSet.Auto)]
		public static extern int WNetEnumResource
		(
			IntPtr hEnum,
			ref int lpcCount,
			IntPtr lpBuffer,
			ref int lpBufferSize
		);
		/// <summary>The <strong>WNetOpenEnum</strong> function starts an enumeration of network resources or existing connections.</summary>
		/// <param name="dwScope">The scope of the enumeration.</param>
		/// <param name="dwType">
		/// The type of resources to enumerate. If this parameter is zero, the function enumerates all resource types. Otherwise, the caller can specify one or more of the following types.
		/// </param>
		/// <param name="dwUsage">
		/// If the dwScope parameter is set to RESOURCE_GLOBALNET, this parameter specifies the resource-usage types to enumerate. Possible enumeration types are listed after the following table.
		/// If the dwScope parameter is not set to RESOURCE_GLOBALNET, this parameter is ignored.
		/// </param>
		/// <param name="hLocalObject">
		/// A pointer to a structure that identifies a container within a network resource.
		/// The properties of this structure, except for the lpProvider member, are used to specify the network resource to enumerate.
		/// This parameter can be NULL.
		/// </param>
		/// <param name="lphEnum">A pointer to a buffer that receives an enumeration handle which can be used in subsequent calls to the <strong>WNetEnumResource</strong> and <strong>WNetCloseEnum</strong> functions.</param>
		/// <returns>
		/// If the function succeeds, the return value is <strong>NO_ERROR</strong> and the <strong>lphEnum</strong> buffer is set to a valid handle that can be used in subsequent calls to <strong>WNetEnumResource</strong> and <strong>WNetCloseEnum</strong>.
		/// If the function fails, the return value is a system error code.
		/// </returns>
		[DllImport("mpr.dll", CharSet = CharSet.Auto)]
		public static extern int WNetOpenEnum(
			EnumScope dwScope,
			ResourceUsage dwType,
			ResourceFlags dwUsage,
			[In, MarshalAs(UnmanagedType.AsAny)] object hLocalObject,
			out IntPtr lphEnum);
		/// <summary>The <strong>WNetCloseEnum</strong> function ends a network-resource enumeration started by the WNetOpenEnum function.</summary>
		/// <param name="hEnum">Handle to an open enumeration from a call to the WNetOpenEnum function.</param>
		/// <returns>
		/// If the call succeeds, the return value is <strong>NO_ERROR</strong>. If the call fails, the return value can be one of the following:
		/// ERROR_NO_NETWORK
		/// A network-provider network is unavailable.
		/// ERROR_INVALID_HANDLE
		/// The handle does not identify an enumeration handle.
		/// </returns>
		[DllImport("mpr.dll", CharSet = CharSet.Auto)]
		public static extern int WNetCloseEnum(IntPtr hEnum);

		/// <summary>Saves network resources to a collection</summary>
		/// <param name="lst">Collection for storing results.</param>
		/// <returns>The collection passed to the function</returns>
		public static List<ResourceEntry> EnumerateResources(List<ResourceEntry> lst) { return NetResInternal(null, lst); }

		/// <summary>
		/// Walks the remembered connections recursively. Each entry is appended to lst, and also to
		/// the list for the current level, which becomes the Children of its container. A null
		/// return means the open call failed or an exception was thrown.
		/// </summary>
		private static List<ResourceEntry> NetResInternal(object pRes, List<ResourceEntry> lst)
		{
			int lRet;
			IntPtr handle = new IntPtr();

			try
			{
				// Remembered scope ignores the usage argument, and pRes names the container whose
				// contents are listed; null means the top level.
				lRet = WNetOpenEnum(EnumScope.Remembered, ResourceUsage.UsageConnectable, ResourceFlags.Combined19, pRes, out handle);
				
				if (lRet != 0)
					return null;

				// 0x4000 bytes is a 16 KB buffer shared by every batch fetched at this level.
				int status, count, size = 0x4000;

				IntPtr ptr = Marshal.AllocHGlobal(size);

				// We need a List for the child elements.
				var entries = new List<ResourceEntry>();

				while (true)
				{
					// Number of items we want. -1 means try and get them all.
					count = -1;
					// WNetEnumResource overwrites size, so it has to be reset before every call.
					size = 0x4000;

					status = WNetEnumResource(handle, ref count, ptr, ref size);

					// Any non-zero status ends the loop, including the code that means there are
					// no more entries, so a real failure looks the same as the normal end.
					if (status != 0 || count < 1)
					{
						break;
					}

					// Iterate and get the entries.
					long idx = ptr.ToInt64();
					// Each structure's strings point into the same buffer, so every entry must be
					// copied out before the next WNetEnumResource call reuses it.
					for (int i = 0; i < count; i++)
					{
						// Create the managed entry and add it to the current list and lst.
						NativeResourceEntry res = (NativeResourceEntry)Marshal.PtrToStructure(new IntPtr(idx), typeof(NativeResourceEntry));
						ResourceEntry nr = new ResourceEntry(res);
						entries.Add(nr);
						lst.Add(nr);

						// Check to see if it is a container.
						if ((res.Usage & ResourceFlags.Flag2) == ResourceFlags.Flag2)
						{
							// Get its entries, adding to the current list both the parent and all children in the chain.
							List<ResourceEntry> childEntries = NetResInternal(res, lst);
							
							// Add the enumerated Children to the Children property of this res.
							if (childEntries != null)
								nr.Children = childEntries.ToArray();
						}
						// The structures are packed one after another in the buffer; the step size
						// is the marshalled size of NativeResourceEntry.
						idx += Marshal.SizeOf(res);
					}
				}
				// This cleanup only runs on the normal exit path.
				Marshal.FreeHGlobal(ptr);
				status = WNetCloseEnum(handle);
				return pRes == null ? lst : entries;
			}
			catch (Exception) 
			{
				return null;
			}
		}

		/// <summary>Managed version of the NativeResourceEntry</summary>
		public class ResourceEntry
		{
			/// <summary>Scope for this resource instance.</summary>
			public EnumScope Scope;
			/// <summary>Type of resource.</summary>
			public ResourceUsage Type;
			/// <summary>Type of resource in the network browser.</summary>
			public ResourceDisplayType DisplayType;
			/// <summary>How the resource can be used.</summary>
			public ResourceFlags Usage;
			/// <summary>Local device name.</summary>
			public string LocalName;
			/// <summary>Remote resource name.</summary>
			public string RemoteName;
			/// <summary>Comment supplied by the provider.</summary>
			public string Comment;
			/// <summary>Name of the resource provider.</summary>
			public string Provider;

			// Weak reference to avoid recursion.  Remember we set this from outside.
			private WeakReference parent = null;
			/// <summary>
			/// Children hold strong references down the tree while Parent holds only a weak one, so
			/// a child never keeps its parent alive.
			/// </summary>
			private ResourceEntry[] children = null;

			/// <summary>Construct the managed class from the interop structure.</summary>
			/// <param name="res">Platform interop structure.</param>
			public ResourceEntry(NativeResourceEntry res)
			{
				this.Scope = res.Scope2;
				this.Type = res.Type2;
				this.DisplayType = res.DisplayType;
				this.Usage = res.Usage;
				this.LocalName = res.LocalName2;
				this.RemoteName = res.RemoteName;
				this.Comment = res.Comment2;
				this.Provider = res.Provider;
			}

			/// <summary>Get/set the parent object</summary>
			public ResourceEntry Parent
			{
				get { return parent == null ? null : parent.Target as ResourceEntry; }
				// Setting null still stores a WeakReference; the getter then returns null.
				set { parent = new WeakReference(value); }
			}

			/// <summary>Get/set resource children</summary>
			public ResourceEntry[] Children
			{
				get { return children; }
				set
				{
					// Assigning an array also sets each child's Parent to this entry.
					children = value;
					if (value != null)
						foreach (ResourceEntry child in value)
							child.Parent = this;
				}
			}
		}

		/// <summary>
		/// Values are Win32 error codes as returned by the mpr functions; 0 means success.
		/// </summary>
		public enum NumericCode
		{
			Value0 = 0,
			Value234 = 234,
			Value6118 = 6118,
			Value124 = 124,
			Value5 = 5,
			Value87 = 87,
			Value8 = 8,
			Value54 = 54,
			Value53 = 53,
			Value1222 = 1222,
			Value1609 = 1609,
			Value1208 = 1208,
		}

		/// <summary>Values that specify the scope of enumeration as used in the call to <strong>WNetOpenEnum</strong>.</summary>
		public enum EnumScope
		{
			/// <summary>
			/// Numeric values are passed directly as dwScope and must match the Win32 RESOURCE_*
			/// scope constants.
			/// </summary>
			Connected = 1,
			Global = 2,
			Remembered = 3,
			Recent = 4,
			Context = 5,
		}

		/// <summary>Specifies how a network resource is used.</summary>
		public enum ResourceFlags
		{
			Flag1 = 0x00000001,
			Flag2 = 0x00000002,
			Flag4 = 0x00000004,
			Flag8 = 0x00000008,
			Flag16 = 0x00000010,
			/// <summary>
			/// 19 is Flag1 | Flag2 | Flag16.
			/// </summary>
			Combined19 = 19,
		}

		/// <summary>
		/// <para>Describes a network resource. The WNetEnumResource function uses this structure when returning information about an enumerated resource.</para>
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct NativeResourceEntry
		{
			/// <summary>
			/// The field order and types must match the native NETRESOURCE layout exactly, because
			/// entries are read straight from the enumeration buffer.
			/// </summary>
			public EnumScope Scope2;
			public ResourceUsage Type2;
			public ResourceDisplayType DisplayType;
			public ResourceFlags Usage;
			/// <summary>
			/// LPTStr follows CharSet.Auto on the imports, so these are wide strings on Unicode
			/// Windows.
			/// </summary>
			[MarshalAs(UnmanagedType.LPTStr)]
			public string LocalName2;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string RemoteName;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string Comment2;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string Provider;
		}

		/// <summary>Display options for the network object in a browsing user interface.</summary>
		public enum ResourceDisplayType
		{
			/// <summary>
			/// Values are taken straight from the native structure and must match the Win32 display
			/// type constants.
			/// </summary>
			DisplayKind0 = 0x00,
			DisplayKind1 = 0x01,
			DisplayKind2 = 0x02,
			DisplayKind3 = 0x03,
			DisplayKind4 = 0x04,
			DisplayKind5 = 0x05,
			DisplayKind6 = 0x06,
			DisplayKind7 = 0x07,
			DisplayKind8 = 0x08,
			DisplayKind9 = 0x09,
			DisplayKind10 = 0x0A,
			DisplayKind11 = 0x0B,
		}

		/// <summary>Specifies the type of a network resource.</summary>
		public enum ResourceUsage
		{
			/// <summary>
			/// Used as dwType; zero asks for all resource types.
			/// </summary>
			UsageDefault = 0x00000000,
			UsageConnectable = 0x00000001,
			UsageContainer = 0x00000002,
			UsageReserved = 0x00000008,
		}
	}
}
