using System.IO;
using System.Net.Mail;

namespace Galrilix.Network.Emails {
	/// <summary>
	/// Provides helper methods for email attachments.
	/// </summary>
	public static class AttachmentExtensions {
		/// <summary>
		/// Save the attachment.
		/// </summary>
		/// <param name="attachment">The attachment to save.</param>
		/// <param name="path">The path to the file where the attachment will be saved,
		/// or a directory where the file will be saved with the attachment's original filename.</param>
		public static void Save(this Attachment attachment, string path) {
			// Content is copied in 64 KB chunks from the start of the attachment stream, which is
			// rewound first in case it was already read.
			byte[] buffer = new byte[65536];
			using(var stream = new MemoryStream()) {
				attachment.ContentStream.Seek(0, SeekOrigin.Begin);
				int read;
				while((read = attachment.ContentStream.Read(buffer, 0, buffer.Length)) > 0) {
					stream.Write(buffer, 0, read);
				}
				stream.Flush();

				// A path ending in a directory separator has no file name, so the attachment's own
				// name, stripped of any directory part, is appended.
				if(string.IsNullOrEmpty(Path.GetFileName(path)))
					path = Path.Combine(path, Path.GetFileName(attachment.Name));

				File.WriteAllBytes(path, stream.ToArray());
			}
		}
	}
}
