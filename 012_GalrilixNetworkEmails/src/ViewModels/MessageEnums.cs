/*
 * Declares the view-model enums for composing, importance, priority, job progress, layouts,
 * recipients, addresses, signatures and editor state; most rely on implicit numbering from zero.
 */
using System.Security.Principal;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Dynamic;
using System.Timers;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Win32;

using System.Runtime.Remoting;


using Galrilix.Network.Emails.Services;


namespace Galrilix.Network.Emails.ViewModels
{
    public enum MessageEmbedMode
    {
        SubMessage = 0,
        EmbedMessage = 1
    }
    public enum ComposeAction { NewMessage, ReplyMessage, ForwardMessage };
    public enum ComposeMode { MessageTempl, MessageDraft };
    /// <summary>
    /// Unknown takes value 0, so a default ImportanceLevel is Unknown rather than Normal.
    /// </summary>
    public enum ImportanceLevel { Unknown, Highest, High, Normal, Low, Lowest };
    public enum MessageContentType
    {
        Unknown, PlainTextMessage, RichTextMessage, ImageLibrary, AudioMessage, VideoMessage
    }
    public enum PriorityLevel
    {
        /// <summary>
        /// HightPriority is 0, so it is the default value of a PriorityLevel field.
        /// </summary>
        HightPriority, Normal, Forbidden
    }
    public enum JobState
    {
        Stopped, Progressing, Success, Failed
    }
    public enum ViewLayout
    {
        FlatListView, CategorizedView, CombinedView
    }
    public enum OldContentMode
    {
        NothingInOld, TextInfoInOld, AnythingInOld
    }
    /// <summary>
    /// MailAddress = 2 matches the position it would get implicitly, so the numbering is unchanged.
    /// </summary>
    public enum RecipientKind { Unknown, DisplayName, MailAddress = 2 }
    public enum AddressKind { OutgoingAddress, IncomingAddress, AssociatedAddress }
    public enum SignatureFormat { TextSig, HtmlSig }
    public enum EditorMode { Editing, Previewing }
}
