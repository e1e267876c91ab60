/*
 * Hosts an e-mail reader that is loaded at run time from the Extensions\Visual folder, and shows a
 * message in it. The constructor hooks a resolver for satellite resource assemblies in that folder
 * and handles a folder-picker routed event. Outside the designer, it also imports exactly one
 * IEMailReader through MEF into Reader and places it in ReaderHost. Setting Message then either
 * has the reader load the mail from SourceUri and keeps the parsed MIME, or hands the reader a
 * MIME that is already parsed.
 */
namespace Galrilix.Network.Emails.Controls
{
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using GarreLix.FileSystem.VShell;
    using GarreLix.FileSystem.VShell.Interfaces;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.ComponentModel.Composition;
    using System.Linq;
    using LumiSoft.Net.Mime;
    using System.Collections.Generic;


    public partial class MailReaderPage : UserControl
    {
        /// <summary>
        /// Cache keyed by the requesting assembly's full name; a null value records that nothing
        /// was found, so the disk is not probed again for that assembly.
        /// </summary>
        static Dictionary<string, Assembly> resourceAssemblies = new Dictionary<string, Assembly>();
        /// <summary>
        /// Answers only names ending in ".resources"; every other request returns null and is left
        /// to other resolvers.
        /// </summary>
        static Assembly ResolveResource(object sender, System.ResolveEventArgs args)
        {
            if (args.Name.EndsWith(".resources"))
            {
                Assembly asm = null;
                string key = args.RequestingAssembly.FullName;
                if (!resourceAssemblies.TryGetValue(key, out asm))
                {
                    // For "Foo.Bar.resources" this gives "Foo.Bar", and the part after the last
                    // dot, "Bar", names the subfolder under Extensions\Visual.
                    string folderName = args.Name.Substring(0, args.Name.Length - ".resources".Length);
                    folderName = folderName.Substring(folderName.LastIndexOf('.') + 1);
                    string dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(new char[] { '\\' }) + "\\Extensions\\Visual\\" + folderName;
                    // Takes the simple name before the first comma, e.g. "MyAsm" from "MyAsm,
                    // Version=...", and looks for MyAsm.dll in that subfolder.
                    string asmName = key.Substring(0, key.IndexOf(',')).Trim();
                    if (System.IO.File.Exists(dir + "\\" + asmName + ".dll"))
                    {
                        asm = Assembly.LoadFile(dir + "\\" + asmName + ".dll");
                        resourceAssemblies.Add(key, asm);
                    }
                    else resourceAssemblies.Add(key, null);
                }
                return asm;
            }
            else return null;
        }

        /// <summary>
        /// Only an OK result fills in the chosen path and marks the event handled; on any other
        /// result the event keeps routing with IsSelectionMade false.
        /// </summary>
        void OnSelectFolder(object sender, TransCompSelectFolderEventArgs e)
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.SelectedPath = e.InitialFolderPath;
            dialog.Description = e.EventTitle;
            var result = dialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                e.SelectedFolderPath = dialog.SelectedPath;
                e.IsSelectionMade = true;
                e.Handled = true;
            }
            else e.IsSelectionMade = false;
        }
        public MailReaderPage()
        {
            System.AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ResolveResource);
            InitializeComponent();
            AddHandler(ComponentEvents.TransCompSelectFolderEvent, new TransCompSelectFolderEventHandler(OnSelectFolder));
            // In the designer no extension folder is read, and Reader stays null.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                var catalog = new DirectoryCatalog(@"Extensions\Visual");
                var cname = AttributedModelServices.GetContractName(typeof(IEMailReader));
                var importDef = new ImportDefinition(a => a.ContractName == cname, cname, ImportCardinality.ExactlyOne, true, true);
                // Matching exports are counted first because composing an ExactlyOne import fails
                // when there are none or several; in those cases Reader stays null.
                var parts = catalog.GetExports(importDef).ToList();
                if (parts.Count == 1)
                {
                    var container = new CompositionContainer(catalog);
                    AttributedModelServices.ComposeParts(container, this);
                    ReaderHost.Content = Reader;
                    // Not every reader type has this property, so it is set to true through
                    // reflection only where it exists.
                    var x = Reader.GetType().GetProperty("IsAlreadyExpanded");
                    if (x != null)
                        x.SetValue(Reader, true, null);
                }
            }
        }
        string sourceUri;
        public string SourceUri
        {
            get { return sourceUri; }
            set { sourceUri = value; }
        }
        public PopMessage Message
        {
            // DataContext is set before the null check, so bindings still see the message when no
            // reader was loaded.
            set
            {
                ReaderBorder.DataContext = value;
                if (Reader == null)
                    return;
                // A non-empty SourceUri takes priority over an already parsed MIME; the reader
                // loads from the URI and its entity is written back onto the message.
                if (value.MimeMessage == null || !string.IsNullOrEmpty(SourceUri))
                {
                    Reader.SourceUri = new Uri(SourceUri);
                    value.MimeMessage = Reader.MessageEntity as LumiSoft.Net.Mime.Mime;
                }
                else Reader.MessageEntity = value.MimeMessage;
            }
        }

        [Import(typeof(IEMailReader))]
        IEMailReader Reader { get; set; }
        public bool ToolbarVisible
        {
            get { return (bool)GetValue(ToolbarVisibleProperty); }
            set { if (ToolbarVisible != value) SetValue(ToolbarVisibleProperty, value); ToolbarRow.Height = value ? new GridLength(30) : new GridLength(0); }
        }
        public static readonly DependencyProperty ToolbarVisibleProperty =
            DependencyProperty.Register("ToolbarVisible", typeof(bool), typeof(MailReaderPage), new UIPropertyMetadata(true, 
                    (d, e) =>
                        {
                            // Passes changes made through the property system, such as bindings or
                            // styles, into the setter, so the row becomes 30 or 0 high to match.
                            var page = d as MailReaderPage;
                                page.ToolbarVisible = (bool)e.NewValue;
                        }
                    )
            );
    }

}
