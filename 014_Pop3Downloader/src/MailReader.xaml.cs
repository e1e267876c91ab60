/*
 * Hosts a mail reader control that is found at runtime in the Extensions\Visual folder through MEF
 * and shown in the _mailpresent area. The constructor first hooks resource resolution so that
 * extension resources load from per-folder subdirectories. It then composes the reader only when
 * exactly one export matches. Callers set InitUri and then assign CurrentMail, which binds the
 * message, points the reader at that URI and restores a minimized window. Closing only hides the
 * window, so the same instance and its composed reader are reused, and a routed folder-selection
 * request is answered with a folder dialog.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows.Interop;
using System.Windows;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.Interfaces;
using Extra.Mail;
using Galrilix.Network.Emails;
using Pop3Downloader.ViewModels;

namespace Pop3Downloader
{ 
    public partial class MailViewerWindow : Window
    {
        
        #region Construction

        public string InitUri {get; set;}

        [Import(typeof(IEMailReader))]
        private IEMailReader EmailReader { get; set; }

        public PopMessage CurrentMail { set 
                                            {
                                                this.DataContext = value;
                                                // A new Uri is built from InitUri on every
                                                // assignment, so InitUri must be set before
                                                // CurrentMail is assigned.
                                                EmailReader.SourceUri = new Uri(InitUri);
                                                if (this.WindowState == System.Windows.WindowState.Minimized) this.WindowState = System.Windows.WindowState.Normal;
                                            } }
        #region Construction
        /// <summary>
        /// Results are cached per requesting assembly full name, including null for a miss, so each
        /// assembly touches the disk only once. The resource name is not part of the key.
        /// </summary>
        static Dictionary<string, System.Reflection.Assembly> iodllcache = new Dictionary<string,System.Reflection.Assembly>();

        private static System.Reflection.Assembly ResolveExtensionResources(object sender, ResolveEventArgs args)
        {
            if (args.Name.EndsWith(".resources"))
            {
                System.Reflection.Assembly asm = null;
                string key = args.RequestingAssembly.FullName;
                if (!iodllcache.TryGetValue (key, out asm))
                {
                    // Example: a request for "Ext.Strings.resources" loses the suffix to give
                    // "Ext.Strings" and keeps the part after the last dot, "Strings". That gives
                    // BaseDirectory\Extensions\Visual\Strings, and the DLL looked for there is
                    // named after the requesting assembly's simple name.
                    string folderName = args.Name.Substring(0, args.Name.Length - ".resources".Length);
                    folderName = folderName.Substring(folderName.LastIndexOf('.') + 1);

                    string dir = System.AppDomain.CurrentDomain.BaseDirectory.TrimEnd(new char[] { '\\' }) + "\\" + @"Extensions\Visual\" + folderName;

                    string asmName = key.Substring(0, key.IndexOf(',')).Trim();
                    if (System.IO.File.Exists(dir + @"\" + asmName + ".dll"))
                    {
                        asm = System.Reflection.Assembly.LoadFile (dir + @"\" + asmName + ".dll");
                        iodllcache.Add(key, asm);
                    } else iodllcache.Add(key, null);
                }
                return asm;
            } 
            else return null;
        }

        public MailViewerWindow()
        {

            // Registered before InitializeComponent so the handler is already in place for any
            // resource lookups made while the window loads.
            System.AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ResolveExtensionResources);
            InitializeComponent();
            AddHandler(ComponentEvents.TransCompSelectFolderEvent, new TransCompSelectFolderEventHandler(OnSelectFolder));


            DirectoryCatalog dc = new DirectoryCatalog("Extensions\\Visual");

            string cname = AttributedModelServices.GetContractName(typeof(IEMailReader));
            // The catalog is probed first: with zero or several IEMailReader exports nothing is
            // composed, EmailReader stays null and the content area stays empty.
            var deftoimport = new ImportDefinition(a => a.ContractName == cname, cname, ImportCardinality.ExactlyOne, true, true);
            var parts = dc.GetExports(deftoimport).ToList();
            
            if (parts.Count() == 1)
            {
                var tcontainer = new CompositionContainer(dc);
                AttributedModelServices.ComposeParts(tcontainer, this);
                _mailpresent.Content = EmailReader;

                // Looked up by reflection, so a reader without an IsAlreadyExpanded property is
                // left unchanged.
                System.Reflection.PropertyInfo  pix = EmailReader.GetType().GetProperty("IsAlreadyExpanded");
                if (pix != null) pix.SetValue(EmailReader, true, null);
            }
        }

        #endregion
        #endregion

        #region static events

        private void OnSelectFolder(object sender, TransCompSelectFolderEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.SelectedPath = e.InitialFolderPath;
            dialog.Description = e.EventTitle;
            
            // On cancel, Handled is left as it was, so only a confirmed choice marks the routed
            // event handled.
            System.Windows.Forms.DialogResult result = dialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                e.SelectedFolderPath = dialog.SelectedPath;
                e.IsSelectionMade = true;
                e.Handled = true;
            }  
            else e.IsSelectionMade = false;
        }



        #endregion

        private void MMailReader_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling the close keeps the window alive for later CurrentMail assignments.
            this.Hide();    //Instead of close only hide
            e.Cancel = true;
        }
    }


}
