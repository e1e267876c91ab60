/*
 * Sends LIST and reads message sizes. An argument of -1 asks for the whole list as a multiline
 * body, and any other argument asks for one message, whose size lands in Size. In list mode, each
 * parsed entry is stored in the inherited Entries map, so Entries must be set before such a call.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Galrilix.Network.Emails {
	/// <summary>A class containign the information for LIST-ing emails.</summary>
	internal class ListCommand : PopResponseCommand {
		int size;
		bool multiline = false;

		/// <summary>Initializes a new instance of the <see cref="ListCommand" /> class.</summary>
		/// <param name="connection">the owning connection.</param>
		public ListCommand(MailConnection connection) : base(connection) { }
		protected override string BuildCommand(object argument) {
			// This is set here because the base class checks IsMultiline after sending to decide
			// whether to read a body.
			multiline = (int)argument == -1;
			return Client.List((int)argument);
		}

		#region Properties and Fields

		public int Size { get { return size; } }
		public override bool IsMultiline { get { return multiline; } }

		#endregion

		protected override void ParseResponse() {
			string[] parts;
			if (!multiline) {
				// Splitting on no characters splits on whitespace, so "+OK 2 320" gives three
				// parts and Size 320.
				parts = Response.Trim().Split(new char[0]);
				if (parts.Length != 3 || !Int32.TryParse(parts[2], out size)) {
					throw new MailOperationException("Unknown LIST response from server.");
				}
			} else {
				var reader = new StringReader(Body);
				var line = reader.ReadLine();
				while (line != null && line.Trim().IndexOf(' ') != -1) {
					parts = line.Split(new char[0]);
					var key = 0;
					var entrySize = 0;

					if ((!Int32.TryParse(parts[0], out key) || !Int32.TryParse(parts[1], out entrySize))) {
						line = reader.ReadLine();
						continue;
					}

					MessageListEntry entry;
					if (!Entries.TryGetValue(key, out entry)) {
						entry = new MessageListEntry();
						Entries.Add(key, entry);
					}
					entry.Index = key;
					entry.Size = entrySize;
					line = reader.ReadLine();
					if (line.Trim() == ".") {
						break;
					}
				}
				reader.Close();
			}
		}
	}
}
