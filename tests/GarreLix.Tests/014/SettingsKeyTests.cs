using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Pop3Downloader;
using GarreLix.Tests.UIControls;
using Pop3Downloader.ViewModels;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 014's settings dialog and the master key: Settings ▸ OK with the key box left empty keeps the key, so the
   /// account passwords stored under it still read back. The dialogs are answered as a user does (the new key typed
   /// twice, then the settings taken as they open), each by its OK button once it is shown. In a domain of the test's
   /// own, under the program's configuration (the view model's AppDataClient needs its WCF endpoint "HTTP"), which also
   /// keeps the answering handler to that domain.
   /// </summary>
   public class SettingsKeyTests
   {
      [WpfFact]
      public void SettingsTakenWithAnEmptyKeyBoxKeepTheKeyAndTheStoredPasswords()
      {
	 Assert.Equal("True secret", CheckRoundTests.RunInDomain<SettingsRound>("Pop3Downloader.exe.config", round => round.Run()));
      }

      public class SettingsRound : MarshalByRefObject
      {
	 public string Run()
	 {
	    return CheckRoundTests.OnSta(() =>
	    {
	       // Lambdas, so that no member of this class names a WPF type (the test discovery reads them under Mono).
	       Func<object, Button> defaultButton = null;
	       defaultButton = node => node is Button button && button.IsDefault ? button
		  : node is DependencyObject parent
		  ? LogicalTreeHelper.GetChildren(parent).Cast<object>().Select(defaultButton).FirstOrDefault(b => b != null)
		  : null;
	       EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler((sender, e) =>
	       {
		  var dialog = (Window)sender;
		  if (dialog is MasterKeyDialog)
		     foreach (string box in new[] { "txtNewPassword", "txtConfirmPassword" })
			((PasswordBox)dialog.FindName(box)).Password = "master";
		  dialog.Dispatcher.BeginInvoke(DispatcherPriority.Background,
		     (Action)(() => defaultButton(dialog).RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent))));
	       }));
	       var mailbox = new MailboxViewModel(null);
	       mailbox.Configure();
	       // As MailAccountViewModel.EncryptPassword keeps a remembered account password.
	       string stored = MailboxCrypto.EncryptPassword(mailbox.Cipher, "secret");

	       mailbox.SettingsCommand.Execute(null);

	       return mailbox.HasPassphrase + " " + MailboxCrypto.DecryptPassword(mailbox.Cipher, stored);
	    });
	 }
      }
   }
}
