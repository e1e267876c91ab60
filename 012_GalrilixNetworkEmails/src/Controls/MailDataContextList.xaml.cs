/*
 * Wraps the MailListView list of MessageItem rows as a reusable control. Each dependency
 * property's change callback calls its own CLR setter, so values set in code, XAML or through a
 * binding all reach the inner list. The control can also start a Link drag of the selected row,
 * refuses drops while a mouse button is held on the list, and edits a row's first column in place
 * after a double-click. IsPinned is set on double-click and cleared when the editor text box loses
 * focus.
 */
using Galrilix.Network.Emails.ViewModels;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Galrilix.Network.Emails.Controls
{
    /// <summary>
    /// Interaction logic for MailDataContextList.xaml
    /// </summary>
    public partial class MailDataContextList : UserControl
    {
        public MailDataContextList()
        {
            InitializeComponent();
        }

        #region Dependency Properties

        /// <summary>
        /// Keeps the dependency property and MailListView.ItemsSource on the same collection. Reads
        /// go through the dependency property.
        /// </summary>
        public IEnumerable<MessageItem> ItemsSource
        {
            get
            {
                return (IEnumerable<MessageItem>)GetValue(ItemsSourceProperty);
            }
            set
            {
                // These equality checks end the loop between setter and callback: SetValue fires
                // the callback, which calls this setter again, and that second call finds both
                // values already equal and stops.
                if (!(this.ItemsSource == value))
                    this.SetValue(ItemsSourceProperty, value);
                if (!(MailListView.ItemsSource == value))
                    MailListView.ItemsSource = value;
            }
        }
        /// <summary>
        /// The callback exists because bindings and XAML set the value with SetValue and skip the
        /// CLR setter. Without it the inner list would never get the new collection.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register("ItemsSource", typeof(IEnumerable<MessageItem>), typeof(MailDataContextList), new UIPropertyMetadata(null, (d, e) =>
        {
            (d as MailDataContextList).ItemsSource = e.NewValue as IEnumerable<MessageItem>;
        }));


        public bool IsDragEnabled
        {
            get
            {
                return (bool)GetValue(IsDragEnabledProperty);
            }
            set
            {


                if (!(this.IsDragEnabled == value))
                    this.SetValue(IsDragEnabledProperty, value);
                // _IsDragable holds the current subscription state, so the MouseMove handler is
                // added or removed only when that state really changes and is never attached
                // twice.
                if (!(this._IsDragable == value))
                {
                    this._IsDragable = value;
                    if (value)
                    {
                        MailListView.MouseMove += mainListView_MouseMove;
                    }
                    else
                    {
                        MailListView.MouseMove -= mainListView_MouseMove;
                    }
                }
            }
        }
        public static readonly DependencyProperty IsDragEnabledProperty =
        DependencyProperty.Register("IsDragEnabled", typeof(bool), typeof(MailDataContextList), new UIPropertyMetadata(false, (d, e) =>
        {
            (d as MailDataContextList).IsDragEnabled = (bool)e.NewValue;
        }));

        public bool IsDropAllowed
        {
            get
            {
                return (bool)GetValue(IsDropAllowedProperty);
            }
            set
            {


                if (!(this.IsDropAllowed == value))
                    this.SetValue(IsDropAllowedProperty, value);
                // _AllowDrop keeps the requested value, which OnMouseDown, OnMouseUp and
                // OnMouseLeave use to restore AllowDrop after forcing it off.
                MailListView.AllowDrop = value;
                this._AllowDrop = value;

            }
        }
        public static readonly DependencyProperty IsDropAllowedProperty =
        DependencyProperty.Register("IsDropAllowed", typeof(bool), typeof(MailDataContextList), new UIPropertyMetadata(false, (d, e) =>
        {
            (d as MailDataContextList).IsDropAllowed = (bool)e.NewValue;
        }));

        /// <summary>
        /// Only stores its value; unlike the other properties its setter and metadata do not touch
        /// MailListView.
        /// </summary>
        public bool IsSortable
        {
            get
            {
                return (bool)GetValue(IsSortableProperty);
            }
            set
            {
                this.SetValue(IsSortableProperty, value);
            }
        }
        public static readonly DependencyProperty IsSortableProperty =
            DependencyProperty.Register("IsSortable", typeof(bool), typeof(MailDataContextList), new UIPropertyMetadata(false));

        #endregion


        #region private members

        private bool _IsDragable = false;
        private bool _AllowDrop = false;

        #endregion

        #region public properties

        /// <summary>
        /// Reads the live AllowDrop of the list, so it returns false while a button press has drops
        /// forced off, even if IsDropAllowed is true.
        /// </summary>
        public bool CanAcceptDrop
        {
            get
            {
                return MailListView.AllowDrop;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Null when nothing is selected or the selected item has no generated container.
        /// </summary>
        private ListViewItem _SelectedContainer
        {
            get 
            {
                return MailListView.ItemContainerGenerator.ContainerFromItem(MailListView.SelectedItem) as ListViewItem;
            }
        }

        /// <summary>
        /// Searches depth-first and matches only the exact type, not derived types. Each child it
        /// checks is written to the debug output.
        /// </summary>
        private static childItem FindVisualChild<childItem>(FrameworkElement depObj)
            where childItem : FrameworkElement
        {
            FrameworkElement child = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                child = VisualTreeHelper.GetChild(depObj, i) as FrameworkElement;
                System.Diagnostics.Debug.WriteLine(child);
                if (child != null && child.GetType() == typeof(childItem))
                {
                    break;
                }
                else if (child != null)
                {
                    child = FindVisualChild<childItem>(child);
                    if (child != null && child.GetType() == typeof(childItem))
                    {
                        break;
                    }
                }
            }

            return child as childItem;
        }
        /// <summary>
        /// Pins the selected MessageItem and moves keyboard focus to the text box named txtEdit
        /// inside the first column's cell of the selected row.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListView)
            {
                MessageItem mini = (sender as ListView).SelectedItem as MessageItem;
                if (mini == null)
                    return;
                mini.IsPinned = true;

                if (this._SelectedContainer != null)
                {
                    GridViewRowPresenter row = FindVisualChild<GridViewRowPresenter>(this._SelectedContainer);

                    if (row != null)
                    {
                        GridView gv = MailListView.View as GridView;

                        // The row presenter's first visual child is taken as the ContentPresenter
                        // of the first column, the one whose CellTemplate is read next.
                        ContentPresenter cp = (VisualTreeHelper.GetChild(row, 0) as ContentPresenter);

                        DataTemplate dt = gv.Columns[0].CellTemplate;
                        if (dt != null && cp != null)
                        {
                            // FindName needs the presenter the template was applied to, because
                            // names inside a DataTemplate exist only in each applied instance.
                            TextBox txtEditor = dt.FindName("txtEdit", cp) as TextBox;

                            txtEditor.Focus();
                            // Toggle selection state to trigger TargetUpdate Binding of TextBox.Text.
                            this._SelectedContainer.IsSelected = false;
                        }
                    }
                }

            }
        }

        private void OnSelected(object sender, RoutedEventArgs e)
        {        }

        /// <summary>
        /// Undoes the pin set by OnMouseDoubleClick once the editor text box, reached here through
        /// the routed event's original source, loses focus.
        /// </summary>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is TextBox)
            {
                MessageItem mdc = (e.OriginalSource as TextBox).DataContext as MessageItem;
                if (mdc != null)
                {
                    if (mdc.IsPinned == true)
                    {
                        mdc.IsPinned = false;
                    }
                }
            }
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Save the requested flag and refuse drops while the button is held, so a row dragged
            // out of this list cannot land back on it; mouse up or leaving the list restores the
            // saved value. A press that comes before the restore finds the flag already forced off
            // and keeps the saved value.
            if (MailListView.AllowDrop)
                this._AllowDrop = true;
            MailListView.AllowDrop = false;
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            MailListView.AllowDrop = this._AllowDrop;
        }

        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            MailListView.AllowDrop = this._AllowDrop;
        }

        /// <summary>
        /// Attached only while IsDragEnabled is true. It offers the selected item, not the row
        /// under the pointer, as the drag data.
        /// </summary>
        private void mainListView_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point pos = e.GetPosition(MailListView);
                object source = MailListView.SelectedItem;
                if (source != null)
                {
                    ListViewItem lvi = MailListView.ItemContainerGenerator.ContainerFromItem(source) as ListViewItem;
                    if (lvi != null)
                    {
                        // DoDragDrop does not return until the drag ends, and the Link effect is
                        // the only one offered to drop targets.
                        DragDrop.DoDragDrop(lvi, source, DragDropEffects.Link);
                    }

                }
            }
        }

        #endregion

    }
}
