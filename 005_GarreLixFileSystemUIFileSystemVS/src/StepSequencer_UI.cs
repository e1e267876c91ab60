/*
 * Builds sequencers with an empty master list and sequential page numbers, and clears or exports
 * that list as pages.
 */
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using Data.FileSystemVShellDB;
    using System.Windows.Threading;

    public partial class StepSequencer : DependencyObject, IPageSource
    {


        public StepSequencer()
        {
            itemsChangedHandler = OnItemsChanged;
            Items = new ObservableCollection<ItemRecord>();

            // Each new instance takes the shared counter and advances it, giving 0, 1, 2; Reset
            // restarts numbering at 0.
            PageCount = instanceCounter++;
        }

        public static void Reset()
        {
            instanceCounter = 0;
        }

        public void LoadPages()
        {
            // Clearing raises a Reset event with no OldItems, so OnRemoved is called here for the
            // cleared records.
            foreach (ItemRecord item in Items) item.OnRemoved();
            Items.Clear();
        }

        public IDocumentEntity[] GetPages()
        {
            // Returns a new array, so later changes to Items don't alter it.
            return (from x in this.Items select x).ToArray();
        }

    }
}
