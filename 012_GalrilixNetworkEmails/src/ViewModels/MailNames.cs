// The mail view models name their option enums and option items twice: MessageEnums.cs and
// MessageEditorItems.cs hold them under one set of names, the other files call them by a second set.
// These aliases point the second names at the declared types.
global using MessageEditMode = Galrilix.Network.Emails.ViewModels.ComposeAction;
global using ReplyType = Galrilix.Network.Emails.ViewModels.OldContentMode;
global using ForwardType = Galrilix.Network.Emails.ViewModels.MessageEmbedMode;
global using OptionKind = Galrilix.Network.Emails.ViewModels.ImportanceLevel;
global using EditorKind = Galrilix.Network.Emails.ViewModels.MessageContentType;
global using SendStatus = Galrilix.Network.Emails.ViewModels.JobState;
global using EditState = Galrilix.Network.Emails.ViewModels.EditorMode;
global using AddressUsage = Galrilix.Network.Emails.ViewModels.PriorityLevel;

namespace Galrilix.Network.Emails.ViewModels
{
    /// <summary>What the contact search box matched: RecipientKind's values under the search's own names.</summary>
    public enum SearchMode { Unknown, __907073685, MailAddress = 2 }
}
