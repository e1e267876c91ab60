/*
 * Mail account variant that always reports itself editable and never dirty; assignments to the
 * dirty flag are ignored.
 */
namespace Galrilix.Network.Emails.ViewModels
{
    public class FixedFolder : MailAccount
    {
        public override bool CanEdit
        {
            get { return true; }
        }
        public override bool IsDirty
        {
            get { return false; }
            set { }
        }
    }
}
