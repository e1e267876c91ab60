using System;

namespace Galrilix.Network.Emails {
	/// <summary>A line of the protocol log.</summary>
	public class StatusEventArgs : EventArgs {
		public StatusEventArgs(string text) { Text = text; }
		public string Text { get; private set; }
	}

	/// <summary>The message count and total size of a mailbox.</summary>
	public class ListEventArgs : EventArgs {
		public ListEventArgs(int count, int size) {
			Count = count;
			Size = size;
		}
		public int Count { get; private set; }
		public int Size { get; private set; }
	}
}
