using System.Runtime.Serialization;
using Galrilix.Network.Emails.ViewModels;
using LumiSoft.Net.Mime;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 012's recipient suggestions: running the select command hands the picked contact to the callback. The view model
   /// is made without its constructor, whose status text reads the resources (Mono cannot read the assembly's WPF
   /// attributes).
   /// </summary>
   public class RecipientPickTests
   {
      [Fact]
      public void SelectLetsTheCallbackTurnThePickedContactIntoAnAddress()
      {
         var recipient = (RecipientViewModel)FormatterServices.GetUninitializedObject(typeof(RecipientViewModel));
         recipient.SelectedContact = new AddressListItem { DisplayName = "Ann", AddressValue = "ann@example.org" };
         MailboxAddress picked = null;
         recipient.OnSelected = () => picked = recipient.ToAddress() as MailboxAddress;

         recipient.Select();

         Assert.Equal("ann@example.org", picked?.EmailAddress);
         Assert.Null(recipient.SelectedContact);
      }
   }
}
