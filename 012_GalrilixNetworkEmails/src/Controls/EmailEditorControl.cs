using System.Windows;
using System.Windows.Controls;
using Galrilix.Network.Emails.ViewModels;

namespace Galrilix.Network.Emails.Controls
{
    /// <summary>
    /// The HTML message editor: an editable page in a WebBrowser. The page starts from the
    /// composing view model's HtmlBody and hands every edit back through window.external, which is
    /// an EditorViewModel (UpdateText, FileLookupCallback).
    /// </summary>
    public class EmailEditorControl : UserControl
    {
        readonly WebBrowser browser = new WebBrowser();

        /// <summary>True while the page writes into the view model, so the change is not sent back.</summary>
        public bool IsUpdatingText { get; set; }
        /// <summary>Length of the last HTML handed back, markup included.</summary>
        public int TextLength { get; set; }

        public EmailEditorControl()
        {
            Content = browser;
            browser.ObjectForScripting = new EditorViewModel(this);
            DataContextChanged += (s, e) => Load();
            Loaded += (s, e) => Load();
        }

        void Load()
        {
            var model = DataContext as MessageEditorViewModel;
            if (IsUpdatingText || model == null || !IsLoaded)
                return;
            browser.NavigateToString(
                "<html><head><meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\" /></head>" +
                "<body contenteditable=\"true\" oninput=\"window.external.UpdateText(document.body.innerHTML)\">" +
                (model.HtmlBody ?? "") + "</body></html>");
        }

        /// <summary>The HTML of the page's body as the user left it.</summary>
        public string GetHtml()
        {
            return browser.Document == null ? "" : (string)browser.InvokeScript("eval", "document.body.innerHTML");
        }
    }
}
