using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.DataProviders
{
    /// <summary>
    /// The settings store under the name the shell's registration editor (DataAppRegistration) and hub use:
    /// the data-processing application registrations it keeps are DataProviderStore's
    /// (data_proc_applications in the settings file), so these members hand on to DataProviderStore's.
    /// </summary>
    public partial class RegistryDataStore
    {
        /// <summary>
        /// False once the shell has unloaded its domain folders (VirtualShellManager sets it when it reloads
        /// them); the store is loaded again with them.
        /// </summary>
        public static bool IsInitialized { get; set; }

        /// <summary>Registers the application (DataProviderStore.RegisterApplication).</summary>
        public static void AddNewDataAppReg(LookupResult app, string edition, string name = null, string version = null)
        {
            DataProviderStore.RegisterApplication(app, edition, name, version);
        }

        /// <summary>Removes the application's registration (DataProviderStore.UnregisterApplication).</summary>
        public static void DeleteDataAppReg(LookupResult app)
        {
            DataProviderStore.UnregisterApplication(app);
        }

        /// <summary>
        /// Writes one of the registration's extension sets ("default", "audio" or "video") from its
        /// Extensions (DataProviderStore.SetApplicationExtensions).
        /// </summary>
        public static void UpdateDataAppRegPolicy(AppEntry registration, string extType)
        {
            DataProviderStore.SetApplicationExtensions(registration, extType);
        }
    }
}
