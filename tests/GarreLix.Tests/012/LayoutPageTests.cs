using System;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Galrilix.Network.Emails.ViewModels;
using GarreLix.Documents;
using GarreLix.Documents.Models;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 012's Window ▸ Layout 2 (MainWindow.Skin2_Click's call on the host): the Document window opens, loads the
   /// program's document (UDDoc, copied beside the tests as beside the program) and shows the page of that id, and the
   /// host goes on naming the document. Windows only: the window is WPF, the view model needs the program's endpoint
   /// (see CheckRoundTests).
   /// </summary>
   public class LayoutPageTests
   {
      [WpfFact]
      public void LayoutShowsItsPageInTheDocumentWindowAndKeepsTheDocument()
      {
         Assert.Equal("UDDoc: Second document", CheckRoundTests.RunInDomain<Layout>("MailAggregator.exe.config", layout => layout.Run()));
      }

      public class Layout : MarshalByRefObject
      {
         public string Run()
         {
            return CheckRoundTests.OnSta(() =>
            {
               new Application();
               Application.ResourceAssembly = typeof(MailboxViewModel).Assembly;
               var mailbox = new MailboxViewModel(null);
               mailbox.DocumentView.DocumentFolder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\');
               mailbox.DocumentView.ChangeBaseSkin("b8c281f298488b4cb481c302da71f0f5");
               var window = (Window)typeof(MailboxViewModel).GetField("documentWindow", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mailbox);
               // The window loads when shown and puts the arrow back once the load has completed.
               for (int i = 0; i < 300 && window.Cursor != Cursors.Arrow; i++)
               {
                  Dispatcher.CurrentDispatcher.Invoke(new Action(() => { }), DispatcherPriority.Background);
                  Thread.Sleep(100);
               }
               var page = (DocumentNode)typeof(DocSchemaView).GetField("currentNode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window.FindName("readerView"));
               return mailbox.DocumentView.DocumentFileName + ": " + (page == null ? "no page" : page.Item.Name);
            });
         }
      }
   }
}
