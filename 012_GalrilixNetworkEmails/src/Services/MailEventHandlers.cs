/*
 * Declares two event delegate types, one passing send-job event arguments and one passing email
 * event arguments, each with a sender.
 */
using System.Net.Mail;
using System.Drawing.Imaging;
using System.Windows;
using System.Dynamic;
using Microsoft.Win32;
using LumiSoft.Net;
using Galrilix.Network.Emails.ViewModels;

namespace Galrilix.Network.Emails.Services
{
    public delegate void SendJobEventHandler(object sender, SendJob_EventArgs e);
    public delegate void EmailEventHandler(object sender, EmailEventArgs e);
}
