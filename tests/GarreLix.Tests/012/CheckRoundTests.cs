using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Galrilix.Network.Emails.ViewModels;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 012's check round, the way in to the file browser: a fresh mailbox view model has no round in progress, so an
   /// account's first check (MailAccount.SyncMailbox) starts a round of one, and the end of that check
   /// (OnMailboxChecked) completes it. Read through the counters, in a domain of the test's own: the view model's
   /// AppDataClient needs the program's WCF endpoint "HTTP" and MailAccount an Application, which the test's domain has
   /// not. A browser set up beforehand keeps the round's end from starting one.
   /// </summary>
   public class CheckRoundTests
   {
      [WpfFact]
      public void FirstAccountCheckStartsARoundOfOneThatItsEndCompletes()
      {
         string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
         Directory.CreateDirectory(dir);
         try
         {
            Assert.Equal("1 0, -1 0", RunInDomain<CheckRound>("MailAggregator.exe.config", round => round.Run(dir)));
         }
         finally
         {
            Directory.Delete(dir, true);
         }
      }

      /// <summary>
      /// Runs a runner of the tests' in a domain of its own under a program's configuration beside the tests (config:
      /// MailAggregator.exe.config or Pop3Downloader.exe.config, which give the endpoint "HTTP").
      /// </summary>
      internal static string RunInDomain<T>(string config, Func<T, string> run) where T : MarshalByRefObject
      {
         string bin = Path.GetDirectoryName(new Uri(typeof(T).Assembly.CodeBase).LocalPath);
         AppDomain domain = AppDomain.CreateDomain(typeof(T).Name, null, new AppDomainSetup
         {
            ApplicationBase = bin,
            ConfigurationFile = Path.Combine(bin, config)
         });
         try
         {
            return run((T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName));
         }
         finally
         {
            AppDomain.Unload(domain);
         }
      }

      /// <summary>Runs body on an STA thread of its own and then shuts its dispatcher down: body's answer, or what it threw.</summary>
      internal static string OnSta(Func<string> body)
      {
         string result = null;
         var thread = new Thread(() =>
         {
            try { result = body(); }
            catch (Exception e) { result = e.ToString(); }
            finally { Dispatcher.CurrentDispatcher.InvokeShutdown(); }
         });
         thread.SetApartmentState(ApartmentState.STA);
         thread.Start();
         thread.Join();
         return result;
      }

      public class CheckRound : MarshalByRefObject
      {
         static FieldInfo Field(string name) { return typeof(MailboxViewModel).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance); }

         public string Run(string root)
         {
            return OnSta(() =>
            {
               new Application();
               var mailbox = new MailboxViewModel(null) { RootStorePath = root };
               Field("fileBrowser").SetValue(mailbox, new EmailFileBrowser());
               // No host: the receive fails before it connects; its end, sent to this thread's unpumped dispatcher, never runs.
               var account = new MailAccount { Mailbox = mailbox, Title = "Acct", Password = "" };
               Func<string> read = () => Field("pendingCheckCount").GetValue(mailbox) + " " + Field("checkedCount").GetValue(mailbox);

               account.SyncMailbox();
               string counters = read();
               typeof(MailboxViewModel).GetMethod("OnMailboxChecked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mailbox, null);
               return counters + ", " + read();
            });
         }
      }
   }
}
