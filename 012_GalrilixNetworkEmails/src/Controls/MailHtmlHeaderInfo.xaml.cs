/*
 * Lets the user reorder the Rules of the CssGroup on the DataContext's MessageEditorViewModel by
 * dragging rows within MailListView. A double-click edits a row in place. A press records the row
 * under the pointer, a move that leaves that row starts a Move drag, and the drop hit-tests the
 * target row and passes both rows to ChangeLinkRelPosition. That method rewrites the Order values
 * and the position in Rules together. While the style sheet reports IsDirty, move and drop clear
 * that flag and discard the pending drag instead of acting on it.
 */
using Galrilix.Network.Emails.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace Galrilix.Network.Emails.Controls
{
    /// <summary>
    /// Interaction logic for MailHtmlHeaderInfo.xaml
    /// </summary>
    public partial class MailHtmlHeaderInfo : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// True while DoDragDrop is running, so a mouse move raised during the drag cannot start a
        /// second one.
        /// </summary>
        private bool _dragRunning = false;
        /// <summary>
        /// The row pressed by the mouse and the drag candidate. It is null when no drag can start.
        /// </summary>
        private TemplateReference _itemToEdit = null;
       

        public MailHtmlHeaderInfo()
        {
            InitializeComponent();
        }

        private void OnReady(object sender, RoutedEventArgs e)
        {
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private MessageEditorViewModel header
        {
            get
            {
                return this.DataContext as MessageEditorViewModel;
            }
        }
        
        /// <summary>
        /// Null when the DataContext is not a MessageEditorViewModel.
        /// </summary>
        private StyleSheetViewModel Headerinfo
        {
            get
            {
                return this.header == null ? null : this.header.CssGroup;
            }
        }

        private ListViewItem _SelectedContainer
        {
            get
            {
                return MailListView.ItemContainerGenerator.ContainerFromItem(MailListView.SelectedItem) as ListViewItem;

            }
        }

        /// <summary>
        /// Shows the selected TemplateReference's editor by setting IsVisible and focusing
        /// txtHRefEditor in the first column's cell. OnLostFocus clears IsVisible again.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListView)
            {
                TemplateReference mini = (sender as ListView).SelectedItem as TemplateReference;
                if (mini == null)
                    return;
                mini.IsVisible = true;

                if (this._SelectedContainer != null)
                {
                    GridViewRowPresenter row = FindVisualChild<GridViewRowPresenter>(this._SelectedContainer);

                    if (row != null)
                    {
                        GridView gv = MailListView.View as GridView;

                        ContentPresenter cp = (VisualTreeHelper.GetChild(row, 0) as ContentPresenter);

                        DataTemplate dt = gv.Columns[0].CellTemplate;
                        if (dt != null && cp != null)
                        {
                            TextBox txtEditor = dt.FindName("txtHRefEditor", cp) as TextBox;

                            txtEditor.Focus();
                            // Toggle selection state to trigger TargetUpdate Binding of TextBox.Text.
                            this._SelectedContainer.IsSelected = false;
                        }
                    }
                }

            }
            
            // Dropping the drag candidate here keeps the second click of a double-click from
            // turning into a drag.
            this._itemToEdit = null;
            this._dragRunning = false;
        }

        /// <summary>
        /// Depth-first search that returns the first descendant assignable to the type, derived
        /// types included.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                if (child != null && child is childItem)
                    return (childItem)child;

                childItem childOfChild = FindVisualChild<childItem>(child);

                if (childOfChild != null)
                    return childOfChild;
            }

            return null;
        }

        private void OnSelected(object sender, RoutedEventArgs e)
        {

        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is TextBox)
            {
                TemplateReference mdc = (e.OriginalSource as TextBox).DataContext as TemplateReference;
                if (mdc != null)
                {
                    if (mdc.IsVisible == true)
                    {
                        mdc.IsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Records the pressed row as the drag candidate only when the pointer is over a
        /// TemplateReference row. A press anywhere else clears it.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            ListView t = sender as ListView;
            if (t != null)
            {
                Object originalSource = GetItemAtPoint(t, e.GetPosition(t));
                if (originalSource != null && originalSource is TemplateReference)
                {
                    _itemToEdit = (TemplateReference)originalSource;
                    return;
                }
            }
            _itemToEdit = null;
        }


        /// <summary>
        /// Maps a point to the data item of the row under it. It walks up from the hit element
        /// until the container generator recognises a row container. It returns null for a miss, a
        /// hit on the ListView itself, or an element outside any row.
        /// </summary>
        private static Object GetItemAtPoint(ListView target,
            Point pt)
        {
            UIElement element =
               target.InputHitTest(pt) as UIElement;

            // ItemFromContainer returns UnsetValue for elements that are not item containers, so
            // UnsetValue is used as the keep-climbing marker.
            Object item = DependencyProperty.UnsetValue;
            // Try to map to list item
            if (element != null && element != target)
            {
                while (element != null &&
                    item == DependencyProperty.UnsetValue)
                {
                    item = target.ItemContainerGenerator.
                        ItemFromContainer(element);
                    if (item == DependencyProperty.UnsetValue)
                        element = VisualTreeHelper.GetParent(element)
                            as UIElement;
                }
                if (item != DependencyProperty.UnsetValue) return item;
            }
            return null;
        }

       
        
        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            _itemToEdit = null;
        }

        /// <summary>
        /// No button press on a row means no candidate, so plain hovering does nothing.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_itemToEdit == null)
                return;

            if (this.Headerinfo.IsDirty)
            {
                this.Headerinfo.IsDirty = false;
                this._dragRunning = false;
                this._itemToEdit = null;
            }
            else
            {
                ListView t = sender as ListView;
                if (t != null)
                {
                    Object originalSource = GetItemAtPoint(t, e.GetPosition(t));


                    // dragging starts once the pointer has left the pressed row
                    if (originalSource == _itemToEdit)
                        return;

                    // DoDragDrop blocks until the drop completes, so the two resets below run only
                    // after the move has been applied.
                    if (!this._dragRunning)
                    {
                        this._dragRunning = true;
                        DragDrop.DoDragDrop(t, _itemToEdit, DragDropEffects.Move);
                        this._dragRunning = false;
                        this._itemToEdit = null;
                    }
                }
                
            }

        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {

        }
        /// <summary>
        /// The payload is looked up by the TemplateReference type given to DoDragDrop. A drop on
        /// empty space yields a null target, which ChangeLinkRelPosition treats as a move to the
        /// end.
        /// </summary>
        private void OnDrop(object sender, DragEventArgs e)
        {
            if (this.Headerinfo.IsDirty)
            {
                this.Headerinfo.IsDirty = false;
                this._dragRunning = false;
                this._itemToEdit = null;
            }
            else
            {
                ListView listView = sender as ListView;
                if (listView != null)
                {
                    TemplateReference linkToBeRepositioned = e.Data.GetData(typeof(TemplateReference)) as TemplateReference;

                    if (linkToBeRepositioned != null)
                    {
                        TemplateReference linkWillDock = GetItemAtPoint(listView, e.GetPosition(listView)) as TemplateReference;

                        ChangeLinkRelPosition(linkWillDock, linkToBeRepositioned);
                    }

                }
            }
        }

        /// <summary>
        /// Moves linkToBeMoved so that it sits just before after, or at the end when after is null.
        /// Order values are shifted within the affected range, so the set of Order values there
        /// stays the same and only their owners change. Dropping a row on itself changes nothing.
        /// </summary>
        private void ChangeLinkRelPosition(TemplateReference after, TemplateReference linkToBeMoved)
        {
            if (after == linkToBeMoved)
            {
                // do nothing
                return;
            }
            bool coreFound = false;
            int max = 0;
            int posRelCore = -1;
            int posRelTo = -1;
            // Move to end: each rule after the moved one takes its predecessor's old Order, and
            // the moved rule gets one more than the largest Order. Example: A1 B2 C3 D4 with B
            // moved gives C2 D3, B5, and the list A C D B.
            if (after == null)
            {
                int previousOrder = 0;
                for (int i = 0; i < this.Headerinfo.Rules.Count; i++)
                {
                    int currentOrder = this.Headerinfo.Rules[i].Order;
                    if (max < currentOrder) max = currentOrder;
                    if (!coreFound)
                    {
                        if (this.Headerinfo.Rules[i] == linkToBeMoved)
                        {
                            posRelCore = i;
                            coreFound = true;
                        }
                    }
                    else
                    {
                        this.Headerinfo.Rules[i].Order = previousOrder;
                    }
                    previousOrder = currentOrder;
                }

                // A rule that is already last is neither removed nor renumbered.
                if ((posRelCore > -1) && (posRelCore < (this.Headerinfo.Rules.Count-1)))
                {
                    this.Headerinfo.Rules.Remove(linkToBeMoved);
                    linkToBeMoved.Order = max + 1;
                    this.Headerinfo.Rules.Add(linkToBeMoved);
                }


            }
            else
            {
                // posCore is the index of the drop target and posRelCore the index of the dragged
                // rule, both found in a single pass.
                int posCore = -1;
                posRelCore = -1;
                for (int i = 0; i < this.Headerinfo.Rules.Count; i++)
                {
                    if (this.Headerinfo.Rules[i] == after)
                        posCore = i;
                    else if (this.Headerinfo.Rules[i] == linkToBeMoved)
                        posRelCore = i;
                }


                // A rule directly above its target is already in place, so neither branch below
                // runs for it.
                int lngCore;
                // MOVE LINK
                if (posRelCore < posCore - 1)
                {
                    // Moving down: the rules between the two shift their Order up by one slot, and
                    // the moved rule takes the Order of the rule just above the target. Example:
                    // A1 B2 C3 D4 with A dropped on D gives B1 C2 A3 D4. The insert index is
                    // posCore - 1 because removing A shifts D one place up.
                    lngCore = this.Headerinfo.Rules[posCore - 1].Order;
                    for (int i = posCore - 1; i > posRelCore; i--)
                    {
                        this.Headerinfo.Rules[i].Order = this.Headerinfo.Rules[i - 1].Order;
                    }
                    linkToBeMoved.Order = lngCore;
                    this.Headerinfo.Rules.Remove(linkToBeMoved);
                    this.Headerinfo.Rules.Insert(posCore - 1, linkToBeMoved);


                }
                else if (posCore < posRelCore)
                {
                    // Moving up: the target and the rules below it, down to the moved one, each
                    // take the next rule's Order, and the moved rule takes the target's old Order.
                    // Example: A1 B2 C3 D4 with D dropped on B gives A1 D2 B3 C4.
                    lngCore = this.Headerinfo.Rules[posCore].Order;
                    for (int i = posCore; i < posRelCore; i++)
                    {
                        this.Headerinfo.Rules[i].Order = this.Headerinfo.Rules[i + 1].Order;
                    }
                    linkToBeMoved.Order = lngCore;
                    this.Headerinfo.Rules.Remove(linkToBeMoved);
                    this.Headerinfo.Rules.Insert(posCore, linkToBeMoved);
                }
            }
        }


        private void OnDragOver(object sender, DragEventArgs e)
        {
            
        }

        
    }
}
