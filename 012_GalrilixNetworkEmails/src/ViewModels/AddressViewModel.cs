/*
 * Holds one stored e-mail address with its display name, aliases, weight and reference count. It
 * raises change notices when the address, name, weight, reference count or IsNew change to a
 * different value. CopyFrom and MergeFrom move data between instances, and LoadFromXml and
 * SaveToXml read and write an XML node in attribute and alias-element form. SplitByAlias turns one
 * entry into AddressListItem rows, one per alias. Kind and Usage are plain fields, so changing
 * them raises no notice.
 */
namespace Galrilix.Network.Emails.ViewModels
{
    using Dep = System.Windows.DependencyProperty;

    public class AddressViewModel : ObservableViewModel
    {
        #region Public Properties
        public string AddressValue
        {
            get { return address; }
            set
            {
                if (address != value)
                {
                    address = value;
                    RaisePropertyChanged("AddressValue");
                }
            }
        }
        public AddressKind Kind = AddressKind.OutgoingAddress;
        public AddressUsage Usage = AddressUsage.Normal;

        public string DisplayName
        {
            get { return display; }
            set
            {
                if (display != value)
                {
                    display = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> Aliases
        {
            get
            {
                // Created on first read, so Aliases never returns null.
                if (aliases == null)
                    aliases = new System.Collections.ObjectModel.ObservableCollection<string>();
                return aliases;
            }
        }

        public int Weight
        {
            get { return weight; }
            set
            {
                if (weight != value)
                {
                    weight = value;
                    RaisePropertyChanged("Weight");
                }
            }
        }

        public int RefCount
        {
            get { return refCount; }
            set
            {
                if (refCount != value)
                {
                    refCount = value;
                    RaisePropertyChanged("RefCount");
                }
            }
        }

        public bool IsNew
        {
            get { return isNew; }
            set
            {
                if (isNew != value)
                {
                    isNew = value;
                    RaisePropertyChanged("IsNew");
                }
            }
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Copies every value except RefCount and replaces this entry's aliases with those of r.
        /// RefCount is left as it was, so callers that need it set it themselves, as SplitByAlias
        /// does.
        /// </summary>
        public void CopyFrom(AddressViewModel r) // assignment operator
        {
            AddressValue = r.AddressValue;
            Weight = r.Weight;
            DisplayName = r.DisplayName;
            Kind = r.Kind;
            Usage = r.Usage;
            IsNew = r.IsNew;
            Aliases.Clear();
            foreach (string s in r.Aliases)
                Aliases.Add(s);
        }
        /// <summary>
        /// Adds the reference count of r to this one and appends only aliases not already present,
        /// using a case-sensitive match. For example, aliases {a,b} merged with {b,c} give {a,b,c}.
        /// All other values are kept.
        /// </summary>
        public void MergeFrom(AddressViewModel r) { RefCount += r.RefCount; foreach (string s in r.Aliases) { if (!Aliases.Contains(s)) Aliases.Add(s); } }
        public void LoadFromXml(System.Xml.XmlNode n)
        {
            // The type, value and weight attributes are required, and a missing one makes .Value
            // throw. Any type other than the two known names maps to AssociatedAddress.
            System.Xml.XmlAttribute a = n.Attributes["type"];
            if (a.Value == "outgoingAddress") Kind = AddressKind.OutgoingAddress;
            else if (a.Value == "incomingAddress") Kind = AddressKind.IncomingAddress;
            else Kind = AddressKind.AssociatedAddress;

            a = n.Attributes["usage"];
            if (a != null)
                Usage = (AddressUsage)System.Enum.Parse(typeof(AddressUsage), a.Value);

            a = n.Attributes["value"];
            AddressValue = a.Value;

            a = n.Attributes["weight"];
            Weight = int.Parse(a.Value);

            a = n.Attributes["currName"];
            if (a != null) DisplayName = a.Value;

            System.Xml.XmlNodeList nl = n.SelectNodes("alias");
            // Aliases are appended to any already held, not used to replace them.
            foreach (System.Xml.XmlNode aliasNode in nl)
                Aliases.Add(aliasNode.Attributes["value"].Value);

            IsNew = false;
        }

        public void SaveToXml(System.Xml.XmlNode n)
        {
            System.Xml.XmlAttribute a;

            // n must belong to a document, because every attribute and alias element is created
            // through n.OwnerDocument.
            a = n.OwnerDocument.CreateAttribute("value");
            a.Value = AddressValue;
            n.Attributes.Append(a);

            a = n.OwnerDocument.CreateAttribute("weight");
            a.Value = Weight.ToString();
            n.Attributes.Append(a);

            a = n.OwnerDocument.CreateAttribute("usage");
            // Usage is written by member name, the form LoadFromXml parses back.
            a.Value = Usage.ToString();
            n.Attributes.Append(a);

            a = n.OwnerDocument.CreateAttribute("currName");
            a.Value = DisplayName;
            n.Attributes.Append(a);

            a = n.OwnerDocument.CreateAttribute("refCount");
            a.Value = RefCount.ToString();
            n.Attributes.Append(a);

            System.Xml.XmlNode aliasNode;
            // Each alias becomes an alias child element with a value attribute, the shape
            // LoadFromXml reads.
            foreach (string s in Aliases)
            {
                aliasNode = n.OwnerDocument.CreateElement("alias");
                a = n.OwnerDocument.CreateAttribute("value");
                a.Value = s;
                aliasNode.Attributes.Append(a);
                n.AppendChild(aliasNode);
            }
        }

        public AddressListItem[] SplitByAlias()
        {
            // With no aliases, one row copying this entry is returned. With aliases, there is one
            // row per alias, and its DisplayName is that alias. For example, aliases {x,y} give
            // two rows with the same address, shown as x and as y.
            if (Aliases.Count == 0)
            {
                AddressListItem adr = new AddressListItem();
                adr.CopyFrom(this);
                // Set explicitly because CopyFrom does not copy RefCount.
                adr.RefCount = RefCount;
                return new AddressListItem[] { adr };
            }
            else
            {
                var Addresses = new System.Collections.Generic.List<AddressListItem>();
                AddressListItem adr;
                foreach (string s in Aliases)
                {
                    adr = new AddressListItem();
                    adr.CopyFrom(this);
                    adr.DisplayName = s;
                    adr.RefCount = RefCount;
                    Addresses.Add(adr);
                }
                return Addresses.ToArray();
            }
        }
        #endregion Public Methods

        #region Private Fields
        private string address = null;
        private string display = "";
        private System.Collections.ObjectModel.ObservableCollection<string> aliases = null;
        private int weight = 0;
        private int refCount = 0;
        private bool isNew = false;
        #endregion Private Fields
    }
}
