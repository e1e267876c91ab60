/*
 * Defines POP3 command objects that each turn a parameter into a request string by calling the
 * matching Pop3Connection method; the ones that override ParseResponse then turn the server's
 * reply into properties. The event argument classes carry one received line of text and, for
 * responses, whether it was accepted. RetrieveCommand registers itself on the connection as the
 * receiver of downloaded message text and builds an EmailMessage from it. ListCommand picks
 * single-line or multi-line parsing from the index given to BuildRequest, so BuildRequest must run
 * before ParseResponse and IsMultiline are used.
 */
using System;
using System.IO;
using System.Text;

namespace Galrilix.Network.Emails
{
    #region LineEventArgs

    public class LineEventArgs : EventArgs
    {
        #region LineEventArgs Construction

        public LineEventArgs( string text )
        {
            Text = text;
        }

        #endregion

        #region LineEventArgs Properties

        public string Text { get; private set; }

        #endregion
    }

    #endregion

    #region ResponseEventArgs

    /// <summary>
    /// Adds to the line text a flag telling whether the server accepted the command.
    /// </summary>
    internal class ResponseEventArgs : LineEventArgs
    {
        #region ResponseEventArgs Construction

        public ResponseEventArgs( string text, bool isOk ) : base( text )
        {
            IsOk = isOk;
        }

        #endregion

        #region ResponseEventArgs Properties

        public bool IsOk { get; private set; }

        #endregion

    }

    #endregion

    #region QuitCommand

    internal class QuitCommand : Command
    {
        #region QuitCommand Construction

        public QuitCommand( Pop3Connection inbox ) : base( inbox )
        {
        }

        #endregion

        protected override string BuildRequest( object param )
        {
            return this.inbox.Quit();
        }
    }

    #endregion

    #region RetrieveCommand

    internal class RetrieveCommand : Command
    {
        #region RetrieveCommand Construction

        public RetrieveCommand( Pop3Connection inbox ) : base( inbox )
        {
            // Plain assignment replaces any handler already set on the connection, so the most
            // recently created RetrieveCommand is the one that receives downloaded message text.
            this.inbox.ReceivedMailMessage = new Action<int, StringBuilder>( HandleMessage );
        }

        #endregion

        #region RetrieveCommand Properties

        public EmailMessage Message { get; private set; }

        public string RawContent
        {
            get
            {
                return TextResponse;
            }
        }

        #endregion

        #region RetrieveCommand Methods

        /// <summary>
        /// Parses the text into Message and links it back to this command and its message number.
        /// It then raises ReceivedMailMessage only when something is subscribed.
        /// </summary>
        public void HandleMessage( int id, StringBuilder text )
        {
            Message = MessageParser.FromText( text.ToString() );
            Message.Command = this;
            Message.Id = id;

            if( ReceivedMailMessage != null )
                ReceivedMailMessage( Message );
        }

        #endregion

        protected override string BuildRequest( object param )
        {
            // The parameter must be a boxed int message number; any other type makes the cast
            // throw.
            return this.inbox.Retrieve( (int) param );
        }

        /// <summary>
        /// Left empty because the message content arrives through HandleMessage instead of being
        /// parsed here.
        /// </summary>
        protected override void ParseResponse() {}

        public override bool IsMultiline
        {
            get { return true; }
        }
    }

    #endregion

    #region StatCommand

    internal class StatCommand : Command
    {
        #region StatCommand Fields

        private int count;
        private int maildropSize;

        #endregion

        #region StatCommand Construction

        public StatCommand( Pop3Connection inbox ) : base( inbox )
        {
        }

        #endregion

        #region StatCommand Properties

        public int Count
        {
            get { return count; }
        }

        public int Size
        {
            get { return maildropSize; }
        }

        #endregion

        protected override string BuildRequest( object param )
        {
            return this.inbox.Stat();
        }

        protected override void ParseResponse()
        {
            // A reply such as "+OK 2 320" splits into three tokens, giving Count 2 and Size 320;
            // any other token count or a non-numeric value throws.
            string[] parts = Response.Trim().Split();

            if( parts.Length != 3 || !int.TryParse( parts[1], out count ) || !int.TryParse( parts[2], out maildropSize ) )
                throw new Pop3Exception( "Unknown STAT response from server." );
        }
    }

    #endregion

    #region ListCommand

    internal class ListCommand : Command
    {
        #region ListCommand Fields

        private string uidl;
        private bool isMultiline = false;

        #endregion

        #region ListCommand Construction

        public ListCommand( Pop3Connection inbox ) : base( inbox )
        {
        }

        #endregion

        #region ListCommand Properties

        public string Listing
        {
            get { return uidl; }
        }

        #endregion

        protected override string BuildRequest( object param )
        {
            // An index of -1 asks for the whole listing and makes the reply multi-line; any other
            // value asks about one message.
            isMultiline = ( int ) param == -1;
            return this.inbox.List( (int) param );
        }

        protected override void ParseResponse()
        {
            if( !isMultiline )
            {
                string[] parts = Response.Trim().Split();

                if( parts.Length != 3 )
                    throw new Pop3Exception( "Unknown LIST response from server." );

                // For a reply such as "+OK 1 abc" the third token, "abc", becomes Listing.
                uidl = parts[2];
            }
            else
            {
                StringReader reader = new StringReader( TextResponse );
                string nextLine = reader.ReadLine();

                while( nextLine != null )
                {
                    // A line with no inner space ends parsing, which also covers a lone "."
                    // terminator.
                    if( nextLine.Trim().IndexOf( ' ' ) == -1 )
                        break;

                    string[] parts = nextLine.Split();

                    int index;

                    // Lines whose first token is not a number are skipped rather than treated as
                    // errors.
                    if( !int.TryParse( parts[0], out index ) )
                    {
                        nextLine = reader.ReadLine();
                        continue;
                    }

                    ListEntry item;

                    // Entries are kept in extensionItems by message number, so a repeated number
                    // updates the existing entry instead of adding a duplicate; "3 xyz" sets entry
                    // 3's Uidl to "xyz".
                    if( !extensionItems.TryGetValue( index, out item ) )
                    {
                        item = new ListEntry();
                        extensionItems.Add( index, item );
                    }

                    item.Uidl = parts[1].Trim();

                    nextLine = reader.ReadLine();

                    // Stops at the end of the text or at the "." line that closes a multi-line
                    // reply.
                    if( nextLine == null || nextLine.Trim() == "." )
                        break;
                }

                reader.Close();
            }
        }

        public override bool IsMultiline
        {
            get { return isMultiline; }
        }
    }

    #endregion

    #region UserCommand

    internal class UserCommand : Command
    {
        #region UserCommand Construction

        public UserCommand( Pop3Connection inbox ) : base( inbox )
        {
        }

        #endregion

        protected override string BuildRequest( object param )
        {
            // The "as" cast yields null for a non-string parameter, and that null is passed on
            // unchanged.
            return this.inbox.User( param as string );
        }
    }

    #endregion

    #region MessageAction

    public enum MessageAction
    {
        Delete = 0,
    }

    #endregion

    #region AuthState

    public enum AuthState
    {
        None = 0,
        Username = 1,
        Password = 2,
        Authenticated = 3,
    }

    #endregion

    #region ICommand

    internal interface ICommand
    {
        event EventHandler<ResponseEventArgs> ResponseReceived;
        /// <summary>
        /// Takes a variable number of parameters; the shown commands' BuildRequest overrides each
        /// read a single object parameter.
        /// </summary>
        void Execute( params object[] parameters );
        bool IsMultiline { get; }
    }

    #endregion
}
