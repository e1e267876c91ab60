/*
 * Shows a control that looks for iexplore.exe under the Program Files folders on its first load,
 * shows that file's shell icon, and starts it with the Url value from a click handler. The Loaded
 * handler fills mIePath and the click handler reads it, so the lookup has to run before a launch.
 * When no file is found, BrowserPanel is shown and both buttons are disabled instead of setting
 * the icon.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// Launcher for Internet Explorer showing its icon as image
    /// </summary>
    public partial class BrowserLauncher : UserControl
    {
        #region Fields (4)

        /// <summary>
        /// Url is a dependency property so it can be bound or styled, and it defaults to an empty
        /// string.
        /// </summary>
        public static readonly DependencyProperty UrlProperty = DependencyProperty.Register("Url", typeof(string), typeof(BrowserLauncher), new UIPropertyMetadata(string.Empty));
        /// <summary>
        /// Set after the first Loaded so the file search runs only once for each instance.
        /// </summary>
        private bool dIsInit = false;
        /// <summary>
        /// Holds the last path tried, even when that file was not found.
        /// </summary>
        private string mIePath = null;
        public string Url
        {
            get { return (string)this.GetValue(UrlProperty); }
            set { this.SetValue(UrlProperty, value); }
        }
        #endregion Fields

        #region Constructors (1)

        public BrowserLauncher()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Event Handling (2)

        /// <summary>
        /// Loads the icons for IE after control has content
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can be raised again when the control re-enters the visual tree, and this
            // guard skips the search on those later loads.
            if (!dIsInit)
            {
                bool is64 = Environment.Is64BitOperatingSystem;
                bool ieFileExists = false;

                // On a 64-bit OS the ProgramFiles folder is checked first and ProgramFiles(x86)
                // second.
                if (is64)
                {
                    string path = Environment.GetEnvironmentVariable("ProgramFiles");
                    // TrimEnd stops a doubled separator, so "C:\Program Files\" becomes
                    // "C:\Program Files\Internet Explorer\iexplore.exe"; an unset variable falls
                    // back to the fixed path.
                    this.mIePath = !string.IsNullOrEmpty(path)
                                       ? path.TrimEnd('\\') + "\\Internet Explorer\\iexplore.exe"
                                       : @"C:\Program Files\Internet Explorer\iexplore.exe";
                    ieFileExists = File.Exists(mIePath);

                    if (!ieFileExists)
                    {
                        path = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
                        this.mIePath = !string.IsNullOrEmpty(path)
                                           ? path.TrimEnd('\\') + "\\Internet Explorer\\iexplore.exe"
                                           : @"C:\Program Files (x86)\Internet Explorer\iexplore.exe";
                        ieFileExists = File.Exists(mIePath);
                    }
                }
                else
                {
                    string path = Environment.GetEnvironmentVariable("ProgramFiles");
                    this.mIePath = !string.IsNullOrEmpty(path)
                                       ? path.TrimEnd('\\') + "\\Internet Explorer\\iexplore.exe"
                                       : @"C:\Program Files\Internet Explorer\iexplore.exe";
                    ieFileExists = File.Exists(mIePath);
                }

                // IE has not been found
                if (!ieFileExists)
                {
                    this.BrowserPanel.Visibility = Visibility.Visible;
                    this.PrimaryButton.IsEnabled = false;
                    this.SecondaryButton.IsEnabled = false;
                }
                else
                {
                    // Set the icon for IE
                    this.BrowserIcon.Source = (ImageSource)PluginPaths.GetShellIcon(mIePath, (TreeItem)null, true);
                }

                // Set in both outcomes, so a missing file is not searched for again.
                dIsInit = true;
            }
        }

        /// <summary>
        /// Launch IE with the given URL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessStartInfo _psi = new ProcessStartInfo(this.mIePath);
                // The whole URL is quoted so it reaches the program as one argument, and inner
                // quotes become %22 so they cannot end the quoting early: a"b is passed as
                // "a%22b". A null Url becomes "".
                _psi.Arguments = "\"" + (this.Url ?? string.Empty).Replace("\"", "%22") + "\"";
                _psi.UseShellExecute = true;
                Process.Start(_psi);
            }
            catch (Win32Exception)
            {
                // No application is set for the given type of file
            }
            catch
            {
                // Some unexpected error occured
            }
        } 

        #endregion
    }
}
