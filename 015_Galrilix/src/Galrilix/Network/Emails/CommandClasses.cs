/*
 * Four Command subclasses supply only the request text for the shared Pop3Connection. The base
 * Execute sends the argument, throws on -ERR, gathers any multi-line body and then calls
 * ProcessResponse. Only ListCommand2 parses results: for one message it sets Size, while a
 * parameter of -1 switches it to multi-line mode and fills the Messages dictionary.
 */
using System;
using System.IO;

namespace Galrilix.Network.Emails {
	internal class RetrieveCommand2 : Command {
		public RetrieveCommand2(Pop3Connection session)
			: base(session) {
		}

		protected override string GetRequest(object parameter) {
			return this.Session.GetLineToSend_RETR((int)parameter);
		}
	}

	internal class ListCommand2 : Command {
		int _size;
		bool _isMultiline = false;

		public ListCommand2(Pop3Connection session)
			: base(session) {
		}

		protected override string GetRequest(object parameter) {
			// This runs before the base reads IsMultiline, so -1 (list every message) selects body
			// parsing.
			_isMultiline = ((int)parameter == -1);
			return this.Session.GetLineToSend_LIST((int)parameter);
		}

		public int Size {
			get {
				return _size;
			}
		}

		protected override void ProcessResponse() {
			if(!_isMultiline) {
				//+OK {0} {1}
				string[] parts = Response.Trim().Split();
				// For "+OK 2 320" the parts are "+OK", "2" and "320", and Size becomes 320.
				if(parts.Length != 3 || !int.TryParse(parts[2], out _size)) {
					throw new Pop3Exception("Unknown LIST response from server.");
				}
			}
			else {
				StringReader stringReader = new StringReader(this.Body);
				string line = stringReader.ReadLine();
				// A line with no inner space, such as the "." terminator, ends the loop.
				while(line != null && line.Trim().IndexOf(' ') != -1) {
					string[] parts = line.Split();

					int msgNumber, sizeInOctets;
					if(!int.TryParse(parts[0], out msgNumber) || !int.TryParse(parts[1], out sizeInOctets)) {
						// Invalid line sent, so we skip it.
						line = stringReader.ReadLine();
						continue;
					}

					ListEntry result;
					// Messages must be assigned before a multi-line run; an existing entry is
					// updated in place.
					if(!Messages.TryGetValue(msgNumber, out result)) {
						result = new ListEntry();
						Messages.Add(msgNumber, result);
					}

					result.Number = msgNumber;
					result.Size = sizeInOctets;

					line = stringReader.ReadLine();
					if(line.Trim() == ".")
						break;
				}
				stringReader.Close();
			}
		}

		public override bool IsMultiline {
			get {
				return _isMultiline;
			}
		}
	}

	internal class SilentCommand : Command {
		public SilentCommand(Pop3Connection session)
			: base(session) {
		}

		protected override string GetRequest(object parameter) {
			// The empty text suppresses the outgoing echo, but SendCommand still receives the raw
			// argument.
			return string.Empty;
		}
	}

	internal class SendDataCommand : Command {
		public SendDataCommand(Pop3Connection session)
			: base(session) {
		}

		protected override string GetRequest(object parameter) {
			return this.Session.GetLineToSend(parameter as string);
		}
	}
}
