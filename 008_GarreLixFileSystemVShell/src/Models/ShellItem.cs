/*
 * Holds a name and a weakly referenced owner container, so an item never keeps its owner alive.
 */
using System;
using System.Windows;

namespace GarreLix.FileSystem.VShell.Models
{
    public class ShellItem : DependencyObject
    {
        private string name;
        public string Name { get { return name; } set { name = value; } }
        private WeakReference ownerReference = null;
        public ShellContainer Owner
        {
            // Yields null when no owner was set, null was assigned, or the owner was collected.
            get { return ownerReference == null ? null : ownerReference.Target as ShellContainer; }
            set { ownerReference = new WeakReference(value); }
        }
    }
}
