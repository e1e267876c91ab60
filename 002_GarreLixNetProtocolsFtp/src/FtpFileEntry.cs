/*
 * Presents a remote file from a parsed listing line as a FileSystemInfo. Its times come from the
 * line's date text, and its name, path and deletion go to a weakly held FtpItem.
 */
using System;
using System.IO;
using GarreLix.Net.Protocols.Ftp;

namespace GarreLix.Net.Protocols.Ftp
{
	public class FtpFileEntry : FileSystemInfo
	{
		/// <summary>
		/// Held weakly: if the FtpItem is collected, Item yields null and the forwarding members
		/// throw NullReferenceException.
		/// </summary>
		private WeakReference reference = null;

		public FtpFileEntry()
		{
		}

		internal FtpFileEntry(FtpListLine item)
		{
			// Throws FormatException when DateString can't be parsed under the current culture.
			this.LastWriteTime = DateTime.Parse(item.DateString);
			this.LastWriteTimeUtc = this.LastWriteTime.ToUniversalTime();
		}

		// A listed entry has no local path: its times are kept here rather than written to a file.
		public new DateTime LastWriteTime { get; set; }
		public new DateTime LastWriteTimeUtc { get; set; }

		public FtpItem Item
		{
			get { return reference == null ? null : reference.Target as FtpItem; }
			set { reference = new WeakReference(value); }
		}

		public override bool Exists
		{
			get { return true; }
		}

		public override string FullName
		{
			get { return Item.FullName; }
		}

		public override string Name
		{
			get { return Item.Name; }
		}

		public override void Delete()
		{
			// An item with no Parent is left in place.
			if (Item.Parent != null)
				Item.Parent.RemoveItem(Item);
		}
	}
}
