/*
 * Raises PropertyChanged with a property name so that subscribers learn which property changed.
 */
namespace Galrilix.Network.Emails.ViewModels;

using System.ComponentModel;

public class ObservableViewModel : INotifyPropertyChanged
{
   public event PropertyChangedEventHandler? PropertyChanged;

   public void RaisePropertyChanged(string? propertyName)
   {
      // The local copy stops another thread's unsubscribe from nulling the event between the check
      // and the call.
      var handler = PropertyChanged;
      if (handler is not null)
      {
         handler(this, new PropertyChangedEventArgs(propertyName));
      }
   }
}
