/*
 * Sends a LIST request through the server connection and turns the reply into mailbox names.
 * GetResponseLine picks the parsing mode from its argument. ProcessResponse then reads either
 * ResponseLine or ResponseText. The isMultiLine flag carries that choice between the two calls, so
 * GetResponseLine must run first.
 */
using System;
using System.IO;
using Extra.Mail.Properties;

namespace Extra.Mail
{
    internal class ListCommand : CommandBase
    {
        #region members

        private string mailboxName;
        private bool isMultiLine = false;

        #endregion

        #region Constructor

        public ListCommand(ServerConnection connection)
            : base(connection)
        {
        }

        #endregion

        #region Properties

        protected override string GetResponseLine(object argument)
        {
            // -1 selects multi-line parsing and any other number selects single-line parsing; a
            // non-int argument makes the cast throw.
            isMultiLine = (int) argument == -1;

            return this.ServerConnection.FormatListCommand((int) argument);
        }

        #endregion

        #region Interface implementation

        #region Properties implementation

        public string MailboxName
        {
            get { return mailboxName; }
        }

        #endregion

        #region function ProcessResponse

        protected override void ProcessResponse()
        {
            string[] values;

            if (!isMultiLine)
            {
                values = ResponseLine.Trim().Split();

                // "a 2 inbox" splits into three tokens and yields "inbox"; Split() keeps empty
                // tokens, so doubled spaces also fail here.
                if (values.Length != 3)
                {
                    throw new ProtocolException("Unknown LIST response from server.");
                }

                mailboxName = values[2];
            }
            else
            {
                StringReader reader = new StringReader(ResponseText);
                string caseResponse = reader.ReadLine();

                // The loop ends at the end of the text or at the first line holding a single
                // token.
                while (caseResponse != null && caseResponse.Trim().IndexOf(' ') != -1)
                {
                    values = caseResponse.Split();
                    // Lines whose first token isn't a number are skipped, not rejected.
                    if (!int.TryParse(values[0], out int messageNumber))
                    {
                        caseResponse = reader.ReadLine();
                        continue;
                    }

                    // A repeated message number overwrites its existing entry instead of adding a
                    // duplicate key.
                    if (!Entries.TryGetValue(messageNumber, out ListEntry entry))
                    {
                        entry = new ListEntry();

                        Entries.Add(messageNumber, entry);
                    }

                    entry.mailboxName = values[1].Trim();

                    caseResponse = reader.ReadLine();

                    if (caseResponse.Trim() == ".")
                    {
                        break;
                    }
                }
                reader.Close();
            }
        }

        #endregion

        public override bool IsComplete
        {
            // True only after a request made with -1.
            get { return isMultiLine; }
        }

        #endregion
    }
}
