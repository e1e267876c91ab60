/*
 * Routed event arguments that carry a list of BackupStore models through the internal Items
 * property; every constructor just passes its arguments to RoutedEventArgs.
 */
using System.Collections.Generic;
using System.Windows;

namespace GarreLix.FileSystem.VShell
{
    public class ItemListEventArgs : RoutedEventArgs
    {
        private List<Models.BackupStore> _paramList;

        public ItemListEventArgs()
            : base()
        {
        }

        public ItemListEventArgs(RoutedEvent ev)
            :base(ev)
        {
        }

        public ItemListEventArgs(RoutedEvent ev, object obj)
            : base(ev, obj)
        {
        }
        
        internal List<Models.BackupStore> Items
        {
            get { return _paramList; }
            set { _paramList = value; }
        }
    }
}
