/*
 * Carries data about a list item through WPF event routing: an ID, a name, a PropertySheet
 * category, a list of ListItem values and a selection flag. All of these are plain fields that the
 * code raising the event sets. IsHandled also feeds the base Handled flag.
 */
using System.Collections.Generic;
using System.Windows;

namespace GarreLix.UIControls.Containers
{
    public class ListItemEventArgs : RoutedEventArgs
    {
        private string _id;
        private List<ListItem> _values;
        private bool _isSelected = false;
        private bool _isHandled = false;
        private PropertySheet _category;
        private string _name;


        public ListItemEventArgs()
            : base()
        {
        }

        public ListItemEventArgs(RoutedEvent ev) : base(ev)
        {

        }

        public ListItemEventArgs(RoutedEvent ev, object obj) : base(ev, obj)
        {

        }

        public string ID
        {
            get { return this._id; }
            set { this._id = value; }
        }

        public PropertySheet Category
        {
            get { return this._category; }
            set { this._category = value; }
        }

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        /// <summary>
        /// Starts as null, and nothing here creates the list, so handlers should expect null when
        /// the raiser sets none.
        /// </summary>
        public List<ListItem> Values
        {
            get { return this._values; }
            set { this._values = value; }
        }

        public bool IsSelected
        {
            get { return this._isSelected; }
            set { this._isSelected = value; }
        }

        public bool IsHandled
        {
            get
            {
                return this._isHandled;
            }
            set
            {
                // Also writes the base Handled flag, which stops ordinary handlers further along
                // the route from running. Setting Handled directly leaves IsHandled unchanged.
                this._isHandled = value;
                this.Handled = value;
            }

        }
    }

}
