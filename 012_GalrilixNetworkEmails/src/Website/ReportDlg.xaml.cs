/*
 * Code-behind for a window that shows a report form in a web browser control, lets callers append
 * text or XAML to a local document, and fills the loaded page's form fields with product, culture,
 * time zone, exception and account details. Setting ReportUrl navigates the browser and adds an he
 * flag that is 1 when an account is neither a well-known site nor editable. When a page finishes
 * loading, wb_LoadCompleted sets texts and background through page scripts, builds the cipher
 * once, then walks the DOM with ProcessInputTags. A script callback object lets the page reload,
 * close the window, or set the AllowClose flag that decides whether closing forces a submit.
 */
using System;
using System.Dynamic;
using System.Threading;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.IO.IsolatedStorage;

using System.Windows.Interop;

using mshtml;

using System.Windows.Markup;
using GarreLix.Services.AppInfo.Models;

namespace Galrilix.Network.Emails.Website
{
	/// <summary>
	/// Interaction logic for ReportDlg.xaml
	/// </summary>
	public partial class ReportDialogWindow : Window
	{
		// exception to report in the exceptionInfo field of the page
		public Exception LastException { get; set; }

		// XAML block to append to the message document
		public string AppendXamlBlock
		{
			set
			{
				// Parse errors and any other exceptions are swallowed, so invalid XAML appends
				// nothing.
				try
				{
					Block b = Utils.XamlBlockParser.ParseXaml(value);
					this.ContentDocument.Blocks.Add(b);
				}
				catch { }
			}
		}

		// plain text to append to the message document
		public string AppendText
		{
			set
			{
				// The text is wrapped in a Section holding one Paragraph, so each assignment adds
				// a new block after the earlier ones.
				Section sec = new Section();
				Paragraph p = new Paragraph();
				sec.Blocks.Add(p);
				Run r = new Run(value);
				p.Inlines.Add(r);
				this.ContentDocument.Blocks.Add(sec);
			}
		}

		// setter can cause it to navigate even after loaded
		public string ReportUrl
		{
			get { return _weburl; }

			set
			{
				_weburl = value;
				// Navigates at once, so assigning after load reloads the page; a null or empty url
				// is stored but causes no navigation.
				GoToStart(value);
			}
		}
		private string _weburl = null;


		// helper to get viewmodel for current appdata
		private ViewModels.MailboxViewModel _appdata
		{
			get
			{
				// The cast uses as, so if the current application is not an EmailApplication,
				// reading ViewModel throws NullReferenceException.
				return (Application.Current as EmailApplication).ViewModel;
			}
			set
			{
				(Application.Current as EmailApplication).ViewModel = value;
			}
		}


		// logic isolated here in case we want to extend
		private void GoToStart(string url)
		{
			if (string.IsNullOrEmpty(url)) return;

			string acctype = null;

			ViewModels.MailboxViewModel vm = (Application.Current as EmailApplication).ViewModel;

			// The first account that is neither a well-known site nor editable decides the flag;
			// if its UserName is null, acctype stays null and he=0 is sent.
			foreach (ViewModels.MailAccount gac in vm.Items) {
				if (!gac.IsWellKnownSite && !gac.CanEdit) {
					acctype = gac.UserName;
					break;
				}
			}

			System.Windows.Markup.XmlLanguage lang = null;
			try
			{
				// GetLanguage can throw for some culture names; lang then stays null and no
				// Accept-Language header is sent.
				lang = System.Windows.Markup.XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.Name);
			}
			catch { }

			if (acctype==null) {
				// The he flag is appended with '&' directly, e.g. a url ending in ?id=5 becomes
				// ?id=5&he=0. Extra headers are passed as one CRLF-terminated string, e.g.
				// Accept-Language: en-US.
				if (lang == null)
					Browser.Navigate(url + "&he=0");
				else
					Browser.Navigate(url + "&he=0", null, null, "Accept-Language: " + lang.IetfLanguageTag + "\r\n");
			} else {
				if (lang == null)
					Browser.Navigate(url + "&he=1");
				else
					Browser.Navigate(url + "&he=1", null, null, "Accept-Language: " + lang.IetfLanguageTag + "\r\n");
			}
		}

		/// <summary>
		/// Built by InitializeEncryption on the first completed load and reused for every later
		/// page.
		/// </summary>
		RijndaelManaged rm = null;
		/// <summary>
		/// Set only by the page through OnBoolChanged; while false, closing can force a submit.
		/// </summary>
		bool AllowClose = false;
		// forces a real submit of the page when the window is closed
		public bool ForceSubmitOnClose { get; set; }

		/// <summary>
		/// Exposed to page script as window.external, so the page's calls reach the callbacks wired
		/// in the constructor.
		/// </summary>
		ViewModels.ViewCallbacks _website = new ViewModels.ViewCallbacks();

		public ReportDialogWindow()
		{
			ForceSubmitOnClose = false;

			InitializeComponent();

			Browser.ObjectForScripting = _website;
			try
			{
				Browser.Language = System.Windows.Markup.XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.Name);
			}
			catch { }
			// Passing true lets the window close without the forced submit; false turns it back
			// on.
			_website.OnBoolChanged = (Boolean forceset) =>
			{
				AllowClose = forceset;
			};
			// Reload reruns GoToStart with the stored url, so the he flag and the language header
			// are recomputed.
			_website.OnReload = () =>
			{
				GoToStart(this._weburl);
			};
			_website.OnFinished = () =>
			{
				// Close raises Closing, so the forced submit still runs unless the page set
				// AllowClose first.
				this.Close();
			};
		}

		private void myWebWindow_Loaded(object sender, RoutedEventArgs e)
		{
		}

		// submit the page on close unless the page allowed closing
		private void myWebWindow_Closing(object sender, CancelEventArgs e)
		{
			// ForceSubmitOnClose opts in and AllowClose from the page suppresses it; script errors
			// are ignored and the close is never cancelled.
			if (!AllowClose && ForceSubmitOnClose)
			{
				try
				{
					Browser.InvokeScript("forcesubmit");
				}
				catch { }
			}
		}

		// set texts and background of the page and fill in its form fields
		private void wb_LoadCompleted(object sender, NavigationEventArgs e)
		{
			// A SkinIndex of -1 becomes 0 and so gets AliceBlue; values outside 0 to 2 leave the
			// background unchanged.
			if (_appdata.SkinIndex == -1) _appdata.SkinIndex = 0;

			try
			{
				// A URL containing thankyou in any letter case counts as the thank-you page, which
				// gets three texts; other pages get two.
				if (Browser.Source.ToString().ToLower().Contains("thankyou"))
				{
					Browser.InvokeScript("setControlTexts",
						Properties.Resources.caption_thankyou,
						Properties.Resources.blurb_thankyou,
						Properties.Resources.hiddenblurb_thankyou);

					// the message border is not shown on the thank you screen
					ThankYouBorder.Visibility = System.Windows.Visibility.Collapsed;
				} else {
					Browser.InvokeScript("setControlTexts",
						Properties.Resources.caption_letter_of_nomination,
						Properties.Resources.blurb_write_in);
				}

				switch (_appdata.SkinIndex)
				{
					case 0:
						Browser.InvokeScript("setBackground", "AliceBlue");
						break;
					case 1:
						Browser.InvokeScript("setBackground", "#E3F1DC");
						break;
					case 2:
						Browser.InvokeScript("setBackground", "#FDF9F4");
						break;
				}
			}
			catch { }

			// The cipher must exist before the walk below, because filling _idata calls
			// EncryptString.
			if (rm == null)
				InitializeEncryption();

			HTMLDocument doc;
			dynamic HTML;
			doc = Browser.Document as HTMLDocument;
			// Hides the page's scrollbars; then each top-level child node starts its own recursive
			// walk.
			doc.documentElement.style.overflow = "hidden";
			HTML = doc;
			foreach (IHTMLDOMNode node in HTML.body.document.childNodes) ProcessInputTags(node);
		}

		private void InitializeEncryption() {
			SHA256Managed crypt = new SHA256Managed();
			byte[] crypto1 = crypt.ComputeHash(Encoding.ASCII.GetBytes("www.vendor.example"));
			byte[] crypto2 = crypt.ComputeHash(Encoding.ASCII.GetBytes("{ENCRYPTION-KEY-PLACEHOLDER}"));

			rm = new RijndaelManaged();
			// The IV and key are SHA-256 hashes, so both are 32 bytes; the IV must match this
			// 256-bit block size.
			rm.BlockSize = 256;
			rm.IV = crypto1;
			rm.Key = crypto2;
			rm.Mode = CipherMode.CBC;
			rm.Padding = PaddingMode.PKCS7;
		}

		private string EncryptString(string inputstr) {
			// A new encryptor per call: the text is UTF-8 encoded and PKCS7-padded to a multiple
			// of 32 bytes, e.g. 10 bytes of text give one 32-byte block, 44 Base64 characters.
			ICryptoTransform ictE = rm.CreateEncryptor();
			byte[] msgBytes = UTF8Encoding.UTF8.GetBytes(inputstr);
			byte[] Result = ictE.TransformFinalBlock(msgBytes, 0, msgBytes.Length);

			return Convert.ToBase64String(Result);
		}


		// recurse from the top and process input tags
		private void ProcessInputTags(IHTMLDOMNode node)
		{
			try
			{
				// nodeType 1 is an element; text and comment nodes are skipped and not descended
				// into.
				if (node.nodeType == 1)
				{
					IHTMLElement element = node as IHTMLElement;

					// Inputs and textareas are filled and not descended into; any other element is
					// recursed into.
					if (element.tagName.ToLower() == "input" || element.tagName.ToLower() == "textarea")
					{
						// default values for inputtypes
						string applicationServiceType = AppServiceType.MonkAppGateway.ToString();
						string applicationServiceSubType = AppServiceSubType.FGMailAggregatorWin.ToString();

						string applicationID = null;
						string applicationEdition = null;
						string appVersion = null;
						Services.MailUtilities.ParseProductInfo(out applicationID, out appVersion, out applicationEdition);

						System.Globalization.CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
						int ci_localid = ci.LCID;

						string gac_exchmsgid = "";
						string gac_custommsgid = "";

						ViewModels.MailboxViewModel vm = (Application.Current as EmailApplication).ViewModel;

						// Editable accounts are skipped; the first remaining one that is not a
						// well-known site supplies UserName and DisplayName, or DefaultName when
						// DisplayName is empty.
						foreach (ViewModels.MailAccount gac in vm.Items)
						{
							if (gac.CanEdit) continue;

							if (gac.IsWellKnownSite == false)
							{
								gac_exchmsgid = gac.UserName;
								if (!string.IsNullOrEmpty(gac.DisplayName))
									gac_custommsgid = gac.DisplayName;
								else
									gac_custommsgid = vm.DefaultName;

								break;
							}
						}

						string exchmsgid_debugmode = "";
						// Joined as display name, '::', user name, e.g. Home and box1 give
						// Home::box1; only when both are empty does _idata get an empty value with
						// no encryption.
						if (string.IsNullOrEmpty(gac_custommsgid) && string.IsNullOrEmpty(gac_exchmsgid)) exchmsgid_debugmode = ""; else exchmsgid_debugmode = gac_custommsgid + "::" + gac_exchmsgid;

						// The name attribute selects which value the field receives; names not
						// listed leave the field untouched.
						string nodeName = (dynamic)element.getAttribute("name", 0);
						if (nodeName == "_idata")
						{
							if (exchmsgid_debugmode == "")
								element.setAttribute("value", "", 1);
							else
								element.setAttribute("value", EncryptString(exchmsgid_debugmode), 1);
						}
						else if (nodeName == "applicationID")
						{
							element.setAttribute("value", applicationID, 1);
						}
						else if (nodeName == "applicationVersion")
						{
							element.setAttribute("value", appVersion, 1);
						}
						else if (nodeName == "applicationEdition")
						{
							element.setAttribute("value", applicationEdition, 1);
						}
						else if (nodeName == "lcid")
						{
							element.setAttribute("value", ci_localid.ToString(), 1);
						}
						else if (nodeName == "appServiceType")
						{
							element.setAttribute("value", applicationServiceType, 1);
						}
						else if (nodeName == "appServiceSubType")
						{
							element.setAttribute("value", applicationServiceSubType, 1);
						}
						else if (nodeName == "timeZoneOffset")
						{
							// BaseUtcOffset ignores daylight saving; in ticks, UTC+1 gives
							// 36000000000.
							element.setAttribute("value", TimeZoneInfo.Local.BaseUtcOffset.Ticks.ToString(), 1);
						}
						else if (nodeName == "exceptionInfo")
						{
							string exceptioninfo = "";
							if (LastException != null)
							{
								Exception inex = LastException;
								// Walks the InnerException chain outermost first, writing type
								// name, message, source and stack trace per exception, each ending
								// in CRLF.
								while (inex != null)
								{
									exceptioninfo = exceptioninfo + inex.GetType().Name + "\r\n";
									exceptioninfo = exceptioninfo + inex.Message + "\r\n";
									exceptioninfo = exceptioninfo + inex.Source + "\r\n";
									exceptioninfo = exceptioninfo + inex.StackTrace + "\r\n";

									inex = inex.InnerException;
								}
							}

							element.setAttribute("value", exceptioninfo, 1);
						}
					}
					else
					{
						dynamic dynamicNode = node;
						foreach (IHTMLDOMNode innernode in dynamicNode.childNodes) ProcessInputTags(innernode);
					}
				}
			} catch (Exception ee) {
				// Any error shows a message box and stops this node and its descendants; sibling
				// nodes are still handled by their own calls.
				System.Windows.MessageBox.Show(ee.ToString(), Galrilix.Network.Emails.Properties.Resources.caption_fmz_error);
			}

		}
	}
}
