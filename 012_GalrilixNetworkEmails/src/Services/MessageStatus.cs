/*
 * Declares an event delegate for message-part events and a message status enum built from single
 * bits.
 */
using System.Runtime;
using System.Dynamic;
using System.Timers;

using System.Windows;
using System.Windows.Threading;
using System.Security.Cryptography;
using System.Runtime.Remoting;

using System.Xml.Serialization;
using System.ComponentModel.Composition;
using Microsoft.Win32;

using Aviad.WPF.Controls;
using LumiSoft.Net;
using WpfPageTransitions;

namespace Galrilix.Network.Emails.Services
{
    public delegate void PartOfMessageEventHandler(object sender, PartOfMessage_EventArgs e);
    /// <summary>
    /// Statuses combine by bitwise OR, so Seen|Answered is 6; a value of zero has no member name.
    /// </summary>
    public enum MessageStatus
    {
        Flagged = 1,
        Seen = 2,
        Answered = 4,
        Deleted = 8
        , Archived = 0x100
    }
}
