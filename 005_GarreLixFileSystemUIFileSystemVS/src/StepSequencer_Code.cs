/*
 * Points the visible or backup view at the master list, toggles the selected step's on/off state,
 * and commits every master record.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using Data;
    using Data.FileSystemVShellDB;

    partial class StepSequencer
    {
        public bool IsValidIndex(int index)
        {
            return true;
        }

        /// <summary>
        /// Shorthand that targets the visible view rather than the backup.
        /// </summary>
        public ObservableCollection<ItemRecord> RebuildView(bool toggle)
        {
            return RebuildView(toggle, false);
        }

        public ObservableCollection<ItemRecord> RebuildView(bool toggle, bool backup)
        {
            IEnumerable<ItemRecord> result = null;

            if (SelectedIndex == -1)
            {
                if (!backup)
                    { if (visibleItems != items) VisibleItems = null; visibleItems = items; }
                else
                    { if (backupItems != items) BackupItems = null; backupItems = items; }
            }
            else {

                StepState state = (toggle ? currentStates[SelectedIndex] : previousStates[SelectedIndex]);

                if (!backup)
                    { if (visibleItems != items) VisibleItems = null; visibleItems = items; }
                else
                    { if (backupItems != items) BackupItems = null; backupItems = items; }
            }


            // The current state is saved before it flips: a step at Off becomes On with previous
            // Off, and a second toggle gives Off with previous On.
            if (toggle && SelectedIndex >= 0)
            {
                previousStates[SelectedIndex] = currentStates[SelectedIndex];

                if (currentStates[SelectedIndex] == StepState.Off)
                    currentStates[SelectedIndex] = StepState.On;
                else
                    currentStates[SelectedIndex] = StepState.Off;
            }

            if (result != null)
            {
                if (!backup)
                {
                    // The field is cleared first when it still points at Items, because otherwise
                    // SetCollection would unsubscribe Items itself while swapping in the new copy.
                    if (visibleItems == items) visibleItems = null;
                    VisibleItems = new ObservableCollection<ItemRecord>(result.ToList());
                    return visibleItems;
                }
                else
                {
                    if (backupItems == items) backupItems = null;
                    BackupItems = new ObservableCollection<ItemRecord>(result.ToList());
                    return backupItems;
                }
            }

            return null;
        }

        public void CommitAll()
        {
            // Only records in Items are committed; records added to a separate view are included
            // because OnItemsChanged copies them into Items.
            foreach (var item in items)
                item.Commit();
        }

    }
}
