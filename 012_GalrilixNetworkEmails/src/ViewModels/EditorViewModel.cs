/*
 * Connects script calls to an EmailEditorControl through COM visibility. UpdateText writes the
 * incoming HTML into the control's MessageEditorViewModel while the IsUpdatingText flag is raised.
 * FileLookupCallback shows a single-file open dialog and returns the chosen file as a URI string.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Galrilix.Network.Emails.ViewModels
{
    /// <summary>
    /// Helper class for callback of type "file-lookup"
    /// </summary>
	[ComVisible(true)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public class EditorViewModel
    {
        private Galrilix.Network.Emails.Controls.EmailEditorControl _editor = null;
        /// <summary>
        /// This is null when no editor is held or when its DataContext is not a
        /// MessageEditorViewModel. In that case UpdateText only toggles the flag.
        /// </summary>
        private ViewModels.MessageEditorViewModel ViewModel { get { return _editor == null ? null : _editor.DataContext as ViewModels.MessageEditorViewModel; } }
		public EditorViewModel(Galrilix.Network.Emails.Controls.EmailEditorControl editor)  { _editor= editor;}
        public void UpdateText(string text) 
        { 
            _editor.IsUpdatingText = true; 
            if (ViewModel != null) 
            { 
                ViewModel.HtmlBody = text; 
                _editor.TextLength = text.Length; 
            } 
            _editor.IsUpdatingText = false; 
        }
        public string FileLookupCallback(string type)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = false;
            switch (type)
            {
                // Only "image" sets a filter; any other type opens the dialog unfiltered.
                case "image": dlg.Filter = Galrilix.Network.Emails.Properties.Resources.ImageFileFilter; break;
            }
            if ((dlg.ShowDialog() ?? false) == true) return new Uri(dlg.FileName).ToString();
            return "";
        }
    }
}
