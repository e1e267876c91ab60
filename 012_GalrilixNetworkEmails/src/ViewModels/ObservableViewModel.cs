/*
 * Base class for view models: derived classes call RaisePropertyChanged with a property name to
 * notify any subscribed listeners.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Windows;

namespace Galrilix.Network.Emails.ViewModels
{
    public class ObservableViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(String info)
        {
            // The local copy keeps the null check and the call on one delegate, even if a handler
            // detaches in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
