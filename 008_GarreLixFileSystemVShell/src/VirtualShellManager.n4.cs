namespace GarreLix.FileSystem.VShell
{
    public partial class VirtualShellManager
    {
        /// <summary>The entries the shell's choosers offer in place of a chosen value.</summary>
        public static class Placeholders
        {
            /// <summary>
            /// The user the application launcher runs a program as when no other user is chosen: the current
            /// user, who needs no password (our choice: the code gives the placeholder no text).
            /// </summary>
            public static string DefaultUserName
            {
                get { return System.Environment.UserName; }
            }
        }
    }
}
