using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using Galrilix.Network.Emails.Services;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>012's SMTP sender (BulkMailer, over the LumiSoft.Net stand-in and MailKit) against a loopback SMTP sink.</summary>
   public class BulkMailerTests
   {
      /// <summary>A one-session SMTP sink on a free loopback port; it answers rejectRcpt to every RCPT when given.</summary>
      sealed class SmtpSink : IDisposable
      {
         readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
         readonly Thread thread;
         public readonly List<string> Commands = new List<string>();
         public string Data;
         TcpClient current;

         public SmtpSink(string rejectRcpt = null)
         {
            listener.Start();
            thread = new Thread(() => Serve(rejectRcpt)) { IsBackground = true };
            thread.Start();
         }

         public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

         void Serve(string rejectRcpt)
         {
            using (var client = current = listener.AcceptTcpClient())
            using (var stream = client.GetStream())
            {
               var reader = new StreamReader(stream, Encoding.ASCII);
               var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
               writer.WriteLine("220 sink ready");
               string line;
               while ((line = reader.ReadLine()) != null)
               {
                  lock (Commands) Commands.Add(line);
                  string verb = line.Split(' ', ':')[0].ToUpperInvariant();
                  if (verb == "EHLO") { writer.WriteLine("250-sink"); writer.WriteLine("250 8BITMIME"); }
                  else if (verb == "RCPT" && rejectRcpt != null) writer.WriteLine(rejectRcpt);
                  else if (verb == "DATA")
                  {
                     writer.WriteLine("354 go on");
                     var data = new StringBuilder();
                     while ((line = reader.ReadLine()) != null && line != ".") data.Append(line).Append("\r\n");
                     Data = data.ToString();
                     writer.WriteLine("250 queued");
                  }
                  else if (verb == "QUIT") { writer.WriteLine("221 bye"); break; }
                  else writer.WriteLine("250 ok");
               }
            }
         }

         public void Dispose()
         {
            thread.Join(TimeSpan.FromSeconds(2));   // a finished session has ended; a refused one is left open by the sender
            current?.Close();
            listener.Stop();
         }
      }

      static MemoryStream Message() => new MemoryStream(Encoding.ASCII.GetBytes(
         "From: ann@example.com\r\nTo: bob@example.com\r\nSubject: Hello sink\r\n\r\nBody line\r\n"));

      static BulkMailer Mailer(int port) => new BulkMailer(Dispatcher.CurrentDispatcher) { Host = "127.0.0.1", Port = port, LocalHostName = "tester" };

      [Fact]
      public void Send_delivers_the_message_to_every_recipient_and_reports_the_job()
      {
         SendJob_EventArgs completed = null;
         var log = new StringBuilder();
         using (var sink = new SmtpSink())
         {
            var mailer = Mailer(sink.Port);
            mailer.JobCompleted += (s, e) => completed = e;
            mailer.SessionLog += (s, e) => log.Append(e.LogText);

            Assert.True(mailer.Send(new[] { "bob@example.com", " carol@example.org " }, "ann@example.com", Message()));
            sink.Dispose();

            Assert.Contains("EHLO tester", sink.Commands);
            Assert.Contains("MAIL FROM:<ann@example.com>", sink.Commands);
            Assert.Contains("RCPT TO:<bob@example.com>", sink.Commands);
            Assert.Contains("RCPT TO:<carol@example.org>", sink.Commands);
            Assert.Contains("Subject: Hello sink", sink.Data);
            Assert.Contains("Body line", sink.Data);
         }
         Assert.NotNull(completed);
         Assert.Equal(new[] { "bob@example.com", " carol@example.org " }, completed.Recipients);
         Assert.Empty(completed.FailedRecipients);
         Assert.Contains("C: MAIL FROM:<ann@example.com>", log.ToString());
      }

      [Fact]
      public void A_refused_recipient_fails_the_send_and_is_reported_as_an_error()
      {
         using (var sink = new SmtpSink("550 no such user"))
         {
            var mailer = Mailer(sink.Port);
            SendErrorEventArgs raised = null;
            mailer.Error += (s, e) => raised = e;

            Assert.False(mailer.Send(new[] { "nobody@example.com" }, "ann@example.com", Message()));

            Assert.NotNull(raised);
            Assert.Equal(MailErrorKind.SMTPErrorType_SendMessage, raised.ErrorType);
            Assert.Equal(new[] { "nobody@example.com" }, raised.AffectedRecipients);
            Assert.Single(mailer.Errors);
         }
      }
   }
}
