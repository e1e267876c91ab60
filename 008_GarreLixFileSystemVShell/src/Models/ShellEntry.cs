/*
 * A WPF dependency object that stands for one shell entry built from a plugin descriptor, exposing
 * bindable name, summary, title, type name and active flag. The constructor copies the
 * descriptor's ID and display strings, passing each through the plugin's TranslateString when the
 * plugin implements IVShellExtension, and keeps its context template and sequential flag. CopyTo
 * later turns the entry into a ProcessSettings for a given context path and key, asking the plugin
 * to load that context. Activating an entry writes it back into its owning ShellContext, which is
 * held only weakly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.VShell.Plugins;
using GarreLix.Assemblies;

namespace GarreLix.FileSystem.VShell.Models
{
    public class ShellEntry : DependencyObject
    {
        #region Variables

        public static readonly DependencyProperty NameProperty = DependencyProperty.Register(
                                nameof(Name),
                                typeof(String), typeof(ShellEntry),
                                new UIPropertyMetadata("")
                            );

        public static readonly DependencyProperty SummaryProperty = DependencyProperty.Register(
                                nameof(Summary),
                                typeof(String), typeof(ShellEntry),
                                new UIPropertyMetadata("")
                            );

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
                                nameof(Title),
                                typeof(String), typeof(ShellEntry),
                                new UIPropertyMetadata("")
                            );

        public static readonly DependencyProperty TypeNameProperty = DependencyProperty.Register(
                                nameof(TypeName),
                                typeof(String), typeof(ShellEntry),
                                new UIPropertyMetadata("")
                            );

        /// <summary>
        /// The change callback sends the new value back through the IsActive setter, so changes
        /// made by SetValue or bindings also update the context; inside the setter the value
        /// already equals IsActive, so SetValue is skipped and the callback does not run again.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
                                nameof(IsActive),
                                typeof(bool), typeof(ShellEntry),
                                new UIPropertyMetadata(false, (DependencyObject d, DependencyPropertyChangedEventArgs e) =>
                                {
                                    (d as ShellEntry).IsActive = (bool)e.NewValue;
                                })
                            );


        /// <summary>
        /// Filled from the plugin in the constructor and left empty when the plugin is not an
        /// IVShellExtension; CopyTo uses it as the default ContextExpr.
        /// </summary>
        private string ContextExprTemplate = "";

        public string ID { get; set; }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public string Summary
        {
            get { return (string)GetValue(SummaryProperty); }
            set { SetValue(SummaryProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string TypeName
        {
            get { return (string)GetValue(TypeNameProperty); }
            set { SetValue(TypeNameProperty, value); }
        }

        /// <summary>
        /// A WeakReference, so the entry does not keep its context alive; the getter returns null
        /// if Context was never set or the target has been collected.
        /// </summary>
        private WeakReference _ParentReference = null;
        public ShellContext Context
        {
            get { return _ParentReference == null ? null : _ParentReference.Target as ShellContext; }
            set { _ParentReference = new WeakReference(value); }
        }

        protected bool isSequentialRequired = false;

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            // Only setting true reaches Context, making this entry the context's selected entry
            // and setting IsEntrySelected; setting false leaves the context's selection as it was.
            set { if (value != IsActive) SetValue(IsActiveProperty, value); if (value) { Context.SelectedEntry = this; Context.IsEntrySelected = value; } }
        }

        public PluginDescriptor Data { get; set; }

        #endregion

        #region Constructors

        public ShellEntry() { }

        public ShellEntry(PluginDescriptor data)
        {
            // Null when the instance is not an IVShellExtension; the descriptor's strings are then
            // used untranslated, and the template and sequential flag keep their defaults.
            var _hPlugin = data.PluginInstance as IVShellExtension;
            ID = data.ID;
            string _hTemp = data.DisplayName;
            if (_hPlugin != null) _hPlugin.TranslateString(ref _hTemp);
            Name = _hTemp;

            _hTemp = data.Description;
            if (_hPlugin != null) _hPlugin.TranslateString(ref _hTemp);
            Summary = _hTemp;

            _hTemp = data.TypeName;
            if (_hPlugin != null) _hPlugin.TranslateString(ref _hTemp);
            TypeName = _hTemp;

            if (_hPlugin != null)
            {
                IVShellExtension tmp_plugin_ctx = data.PluginInstance as IVShellExtension;
                ContextExprTemplate = tmp_plugin_ctx.ContextExprTemplate;
                isSequentialRequired = tmp_plugin_ctx.IsSequentialRequired;
            }

            this.Data = data;
        }

        public ProcessSettings CopyTo(string contextPath, string contextKey)
        {
            var _hRes = new ProcessSettings();
            _hRes.ID = ID;
            _hRes.Name = Name;
            _hRes.Summary = Summary;
            _hRes.Title = Title;
            _hRes.ContextExpr = ContextExprTemplate;
            _hRes.isSequentialRequired = isSequentialRequired;
            if (this.Data != null)
            {
                // PluginInstance is assigned again after Clone so the copy refers to the same
                // plugin object as this entry.
                _hRes.Data = this.Data.Clone();
                _hRes.Data.PluginInstance = this.Data.PluginInstance;

                if (_hRes.Data.PluginInstance is IVShellExtension)
                {
                    IVShellExtension _hPlugIn = _hRes.Data.PluginInstance as IVShellExtension;
                    // The plugin's ContextExpr replaces the template only when LoadContext returns
                    // true; a false or null result keeps the template, while IsContextPersistable
                    // is copied either way.
                    if (_hPlugIn.LoadContext(contextPath, contextKey).GetValueOrDefault(false))
                    _hRes.ContextExpr = _hPlugIn.ContextExpr;
                    _hRes.IsContextPersistable = _hPlugIn.IsContextPersistable;
                }
            }
            return _hRes;
        }

        #endregion
    }
}
