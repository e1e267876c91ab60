/*
 * Copies an attachment's content into memory and writes it to a file. When the path names no file,
 * the attachment's own file name is placed in that directory, or in the current directory if the
 * path is empty.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.IO;

namespace Galrilix.Network.Emails {
	/// <summary>Saves attachments to a file.</summary>
	public static class AttachmentExtensions {
		/// <summary>Saves the specified attachment to a directory or a file.</summary>
		/// <param name="path">the path to the file or the file.</param>
		public static void Save(this Attachment attachment, string path) {
			var buffer = new byte[65536];
			using (var stream = new MemoryStream()) {
				// Rewinds first so content that other code already read is still copied in full.
				attachment.ContentStream.Seek(0, SeekOrigin.Begin);
				int bytesRead;
				while ((bytesRead = attachment.ContentStream.Read(buffer, 0, buffer.Length)) > 0) {
					stream.Write(buffer, 0, bytesRead);
				}
				stream.Flush();
				if (string.IsNullOrEmpty(Path.GetFileName(path))) {
					var directory = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
					var prefix = directory.EndsWith(Path.DirectorySeparatorChar.ToString()) ? directory : directory + Path.DirectorySeparatorChar;
					var target = Path.GetFullPath(Path.Combine(directory, Path.GetFileName(attachment.Name)));
					// Folder parts are stripped from the name. Even so, a name such as ".." or an
					// empty name would resolve outside the directory or onto the directory itself,
					// so it is rejected.
					if (!target.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) || target.Length == prefix.Length) {
						throw new IOException("The attachment name does not denote a file in the directory.");
					}
					path = target;
				}
				File.WriteAllBytes(path, stream.ToArray());
			}
		}
	}
}
