/*
 * A bindable description of a toolbar entry. It holds a display name, a routed command, a tooltip,
 * an icon image and a scope, all as dependency properties with defaults. Child entries nest in the
 * Children collection, so items form a tree for menus or grouped buttons. The two-argument
 * constructor sets only the name and command; callers assign the other properties afterwards.
 */
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace GarreLix.Documents.Models
{
    public class ToolbarItem : DependencyObject  
    {
        public ToolbarItem(){



        }

        public ToolbarItem(string name, RoutedCommand command)
        {
            Name = name;
            Command = command;
        }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Name defaults to an empty string, while ToolTip and Command default to null.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(ToolbarItem), new UIPropertyMetadata(""));

        public RoutedCommand Command
        {
            get { return (RoutedCommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(RoutedCommand), typeof(ToolbarItem), new UIPropertyMetadata(null));


        public string ToolTip
        {
            get { return (string)GetValue(ToolTipProperty); }
            set { SetValue(ToolTipProperty, value); }
        }

        public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip", typeof(string), typeof(ToolbarItem), new UIPropertyMetadata(null));
        
        
        /// <summary>
        /// Holds an Image element rather than an image source. A WPF element can have only one
        /// visual parent, so one instance can show in one place at a time.
        /// </summary>
        public Image Icon
        {
            get { return (Image)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(Image), typeof(ToolbarItem), new UIPropertyMetadata(null));


        public ItemScope Scope
        {
            get { return (ItemScope)GetValue(ScopeProperty); }
            set { SetValue(ScopeProperty, value); }
        }

        /// <summary>
        /// Items without an explicit scope get ItemScope.Generic.
        /// </summary>
        public static readonly DependencyProperty ScopeProperty =
            DependencyProperty.Register("Scope", typeof(ItemScope), typeof(ToolbarItem),
            new UIPropertyMetadata(ItemScope.Generic));


        ObservableCollection<ToolbarItem> children;

        /// <summary>
        /// Created on first read, so callers never get null here. Assigning null through the setter
        /// makes the next read create a new empty collection, and items held in the old list are no
        /// longer reachable from this property.
        /// </summary>
        public ObservableCollection<ToolbarItem> Children
        {
            get
            {
                if (children == null)
                    children = new ObservableCollection<ToolbarItem>();
                return children;
            }
            set { children = value; }
        }

    }
}
