using System;
using System.Windows;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell
{
    // The argument types of Prototypes.cs's delegates, written under the names the delegates give
    // them. Nothing in the first commit raises RefreshHandler, StatusChangedHandler,
    // ValueChangedHandler, ErrorRaisedHandler or SaveCompletedHandler, so their data types carry no
    // member; as (sender, e) handler data they are event data (our choice).

    public class _2040886695 : EventArgs
    {
    }

    public class _1835987433 : EventArgs
    {
    }

    public class __538993327 : EventArgs
    {
    }

    public class _2099148354 : EventArgs
    {
    }

    public class _1261191779 : EventArgs
    {
    }

    /// <summary>
    /// Data of ClosingHandler, the handler type of the node set view's FilterEdited event: the
    /// filter edit that was closed, null when the edit was cancelled.
    /// </summary>
    public class __1886522938 : RoutedEventArgs
    {
        public __1886522938()
            : base()
        {
        }

        public __1886522938(RoutedEvent ev)
            : base(ev)
        {
        }

        public __1886522938(RoutedEvent ev, object source)
            : base(ev, source)
        {
        }

        public FilterEdit Filter { get; set; }
    }

    /// <summary>The FilterEdited event's data under the name the node set view raises it with.</summary>
    public class FilterEditedArgs : __1886522938
    {
        public FilterEditedArgs(RoutedEvent ev)
            : base(ev)
        {
        }
    }
}

namespace GarreLix.FileSystem.VShell.Models
{
    // The item types of Prototypes.cs's ItemCallback and ItemAction; nothing in the first commit
    // calls either delegate, so they carry no member.

    public class __1707459605
    {
    }

    public class __1735588375
    {
    }
}
