/*
 * Presents a remote directory from a parsed listing line as a FileSystemInfo. Its times come from
 * the line's date text, while its name, path and deletion go to a weakly held FtpDirectory.
 */
using System;
using System.IO;
using GarreLix.Net.Protocols.Ftp;

namespace GarreLix.Net.Protocols.Ftp
{
	public class FtpDirectoryEntry : FileSystemInfo
	{
		/// <summary>
		/// Held weakly, so the entry never keeps its directory alive. Once that directory is
		/// collected, Directory returns null and FullName, Name and Delete throw.
		/// </summary>
		private WeakReference reference = null;

		public FtpDirectoryEntry()
		{
		}

		internal FtpDirectoryEntry(FtpListLine item)
		{
			// DateTime.Parse uses the current culture and throws FormatException on text it can't
			// read. The UTC copy treats the parsed value as local time.
			this.LastWriteTime = DateTime.Parse(item.DateString);
			this.LastWriteTimeUtc = this.LastWriteTime.ToUniversalTime();
		}

		// A listed entry has no local path: its times are kept here rather than written to a file.
		public new DateTime LastWriteTime { get; set; }
		/// <summary>
		/// Code that reads these through a FileSystemInfo reference gets the base properties, not
		/// these.
		/// </summary>
		public new DateTime LastWriteTimeUtc { get; set; }

		public FtpDirectory Directory
		{
			get
			{
				return reference == null ? null : reference.Target as FtpDirectory;
			}
			set
			{
				reference = new WeakReference(value);
			}
		}

		public override bool Exists
		{
			// Reports true without asking the server.
			get { return true; }
		}

		public override string FullName
		{
			get { return Directory.FullName; }
		}

		public override string Name
		{
			get { return Directory.Name; }
		}

		public override void Delete()
		{
			if (Directory.Parent != null)
				Directory.Parent.RemoveItem(Directory);
		}
	}
}
