/*
 * Keeps a named, ordered list of stylesheet references for a message editor and copies it to and
 * from an XML node. LoadFromXml reads the name attribute and every css child, sorts them by their
 * stored order and renumbers them from zero. SaveToXml writes the list back by reusing css
 * children whose ref matches a rule, appending new ones and deleting the rest, and returns whether
 * the node changed. The Rules collection sets each added reference's Owner to this view model.
 * Commands add a rule, remove one, or point one at a chosen file.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Xml;
using NS.MVVM;

namespace Galrilix.Network.Emails.ViewModels
{
	public class StyleSheetViewModel : ObservableViewModel
	{
		/// <summary>
		/// A weak reference, so the editor is not kept reachable through this object; Owner returns
		/// null once it has been collected.
		/// </summary>
		WeakReference _ownerRef = null;
		public MessageEditorViewModel Owner
		{
			get { return _ownerRef == null ? null : _ownerRef.Target as MessageEditorViewModel; }
			set { _ownerRef = value == null ? null : new WeakReference(value); }
		}
		string _name = "";
		public string Name
		{
			get { return _name; }
			set { if (_name != value) { _name = value; RaisePropertyChanged("Name"); } }
		}

		ObservableCollection<TemplateReference> _rules = null;
		public ObservableCollection<TemplateReference> Rules
		{
			get
			{
				if (_rules == null)
				{
					_rules = new ObservableCollection<TemplateReference>();
					_rules.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnRulesChanged);
				}
				return _rules;
			}
		}

		private void OnRulesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				// Only added items are handled; removed references keep their Owner.
				foreach (TemplateReference tr in e.NewItems) tr.Owner = this;
			}
		}

		public void LoadFromXml(XmlNode node)
		{
			// The node must carry a name attribute, or this line throws.
			Name = node.Attributes["name"].Value;
			XmlNodeList nl = node.SelectNodes("css");
			Rules.Clear();
			var lst = new System.Collections.Generic.List<TemplateReference>();
			foreach (XmlNode n in nl)
			{
				TemplateReference tr = new TemplateReference();
				tr.LoadFromXml(n);
				lst.Add(tr);
			}
			int i = 0;
			// OrderBy is stable, so equal orders keep document order; stored orders 5, 2, 9 become
			// 1, 0, 2.
			foreach (TemplateReference tr in lst.OrderBy(d => d.Order))
			{
				tr.Order = i++;
				Rules.Add(tr);
			}
		}

		public bool SaveToXml(XmlNode node)
		{
			bool changed = false;
			XmlAttribute a = node.Attributes["name"];
			if (a == null)
			{
				a = node.OwnerDocument.CreateAttribute("name");
				a.Value = Name;
				node.Attributes.Append(a);
				changed = true;
			}
			else
			{
				// Compared before assigning, so the flag reflects the old value.
				changed = (Name != a.Value);
				a.Value = Name;
			}
			// Existing css nodes are snapshotted first; each is matched to one rule at most, and any
			// not matched to a rule below are removed.
			XmlNodeList nl = node.SelectNodes("css");
			var lst = new System.Collections.Generic.List<XmlNode>();
			foreach (XmlNode n in nl)
			{
				lst.Add(n);
			}
			foreach (TemplateReference tr in Rules)
			{
				// A null Reference matches an empty ref; since a matched node leaves the list, two
				// rules with the same ref use separate nodes.
				XmlNode n = lst.FirstOrDefault(c => c.Attributes["ref"] != null && c.Attributes["ref"].Value == (tr.Reference ?? ""));
				if (n == null)
				{
					n = node.OwnerDocument.CreateElement("css");
					tr.SaveToXml(n);
					node.AppendChild(n);
					changed = true;
				}
				else
				{
					bool b = tr.SaveToXml(n);
					// Once any step has set the flag, it stays true.
					if (!changed) changed = b;
					lst.Remove(n);

				}
			}
			foreach (XmlNode n in lst)
			{
				node.RemoveChild(n);
				changed = true;
			}

			return changed;
		}

		private static XmlNode FindRuleNode(XmlNode node, string reference)
		{
			string value = reference ?? "";
			foreach (XmlNode c in node.ChildNodes)
			{
				if (c.NodeType != XmlNodeType.Element || c.Name != "css")
					continue;
				XmlAttribute r = c.Attributes["ref"];
				if (r != null && r.Value == value)
					return c;
			}
			return null;
		}

		private ICommand _addRule = null;
		public ICommand AddRuleCommand
		{
			get
			{
				return _addRule ?? new RelayCommand(AddRule);
			}
		}

		private void AddRule()
		{
			TemplateReference newRule = new TemplateReference();
			newRule.Reference = Properties.Resources.UnnamedCSS;
			// Count as the order puts the new rule after all existing ones.
			newRule.Order = Rules.Count;
			Rules.Add(newRule);
		}

		private ICommand _removeRule = null;
		public ICommand RemoveRuleCommand
		{
			get
			{
				return _removeRule ?? new RelayCommand<TemplateReference>(RemoveRule);
			}
		}

		private void RemoveRule(TemplateReference css)
		{
			Rules.Remove(css);
			// Renumbers so orders stay contiguous; removing the middle of three leaves 0 and 1.
			for (int i = 0; i < Rules.Count; i++) Rules[i].Order = i;
			IsDirty = true;
		}

		private ICommand _chooseFileCommand = null;
		public ICommand ChooseFileCommand
		{
			get
			{
				return _chooseFileCommand ?? new RelayCommand<TemplateReference>(ChooseFile);
			}
		}

		private void ChooseFile(TemplateReference css)
		{
			Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

			// File filters
			dlg.Filter = Properties.Resources.StyleSheetFilter;

			// Multiselection - only single selection supported by this dialog.
			dlg.Multiselect = false;

			//open the dialog
			if (dlg.ShowDialog() == true)
			{
				Uri fileUri = new Uri(dlg.FileName);
				// Stores the file as an absolute URI string rather than a plain path.
				css.Reference = fileUri.ToString();
			}
			// Set even when the dialog is cancelled.
			IsDirty = true;
		}
		public bool IsDirty = false;

	}
}
