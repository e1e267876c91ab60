/*
 * Holds the shell's process-wide static state: hook delegates for the host to assign, data-folder
 * paths, the current accessor and the run context. Each path is computed on first read and cached.
 * AppDataPath comes from APPDATA plus a GarreLix subfolder and is created if absent, and
 * MobileAppDataPath and LocalAppDataPath fall back to it. Setting MobileAppDataPath carries the
 * account settings file across to the new folder.
 */
using System;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Xml.Serialization;
using System.Data.OleDb;
using System.Resources;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using GarreLix.FileSystem.VShell.Models;
using WinForms = System.Windows.Forms;
using GarreLix.FileSystem.VShell.Interfaces;
using GarreLix.FileSystem.VShell.Plugins;
using GarreLix.FileSystem.VShell.Properties;
using GarreLix.FileSystem.UI;
using GarreLix.FileSystem.Data;

namespace GarreLix.FileSystem.VShell
{
 /// <summary>
 /// AccessTokens is the shell's name for the account settings (the access tokens' subgraph, which
 /// DataProviderStore.ReloadMobileAccounts reloads).
 /// </summary>
 public enum DBRollbackSubgraph { Unknown, STORAGESYS, AccountSettings, AccessTokens = AccountSettings }
 public delegate void SecurityDomainChangedHandler(GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain sdomain);
 public delegate void LoadingSubsetStatusHandler(object sender, bool isLoaded);

 public partial class FileSystemContextBase
 {
  #region "Loading Infra-structure"

  /// <summary>
  /// These hooks start null; the code shown invokes only LoadLoadAccessIdentity, from CurrAccessor,
  /// and checks it for null first.
  /// </summary>
  public static LoadCompletedHandler StoreLoad = null;
  public static SecurityDomainChangedHandler SecurityDomainChanged = null;
  public static AuthenticationRequestHandler AuthRequest = null;
  public static LoadAccessIdentityHandler LoadLoadAccessIdentity = null;
  public static ComplexPathParsingHandler ParseCompltexPath = null;
  public static SelectAccessAccountDomainHandler SelectAccessAccountDomain = null;
  public static SelectAccessSecurityDomainHandler SelectAccessSecurityDomain = null;
  public static FileProcessRecordHandler ProcessStarted = null;
  public static FileProcessRecordHandler ProcessFinished = null;
  public static FileNodeProgressRoutedEventHandler ProgressNotifier = null;
  public static ReloadRootSetHandler ReloadRootSet = null;
  public static RefreshEntryCategHandler RefreshEntryCateg = null;
  public static PartialRollbackDatabaseHandler PartialRollbackDatabase = null;
  public static Action<AsyncCallback> LoadVirtualFoldersDel = null;
  public static ListSecurityStorageHandler SecurityStorageFind = null;

  /// <summary>
  /// Not assigned in this class, so reads return null until something sets it.
  /// </summary>
  public static Dispatcher UIDispatcher;

  private static string _appDataPath = null;

  #region "Data Storage"

  #region "AppDataPath"

  public static string AppDataPath
  {
   get
   {
    // Computed once from APPDATA with trailing backslashes trimmed, plus the
    // GarreLix\FileSystemVShell suffix, and created when missing. E.g. C:\Users\a\AppData\Roaming
    // becomes C:\Users\a\AppData\Roaming\GarreLix\FileSystemVShell.
    if (_appDataPath == null)
    {
     string appDataEnvKey = "APPDATA";
     _appDataPath = Environment.GetEnvironmentVariable(appDataEnvKey).TrimEnd('\\');
     _appDataPath += "\\GarreLix\\FileSystemVShell";

     if (!Directory.Exists(_appDataPath))
      EnsureDirectory(_appDataPath);
    }

    return _appDataPath;
   }

   set
   {
    // Trailing backslashes are trimmed so paths built as this value plus "\name" get one
    // separator; the folder is not created here.
    _appDataPath = value.TrimEnd('\\');
   }
  }

  #endregion

  #region "MobileAppDataPath"

  private static string _mobileAppDataPath = null;
  public static bool SequerMobileData = false;

  public static string MobileAppDataPath
  {
   get
   {
    // Until a mobile path is set, reads and the setter's comparisons use AppDataPath.
    if (_mobileAppDataPath == null) return AppDataPath;

    else return _mobileAppDataPath;
   }

   set
   {
    // Setting the current path again, after trimming, does nothing; otherwise
    // AccountSystemSettings.xdb is carried from the old folder to the new one before the switch.
    if (value.TrimEnd('\\') != MobileAppDataPath)
    {
     if (System.IO.File.Exists(MobileAppDataPath + "\\AccountSystemSettings.xdb"))
     {
      // The file is copied when the new folder lacks it; if the new folder has one, it is
      // overwritten only when the old copy's UTC write time is later, so a newer target is kept.
      if (!System.IO.File.Exists(value.TrimEnd('\\') + "\\AccountSystemSettings.xdb"))
      {
       System.IO.File.Copy(MobileAppDataPath + "\\AccountSystemSettings.xdb", value.TrimEnd('\\') + "\\AccountSystemSettings.xdb");
      }
      else
      {
       var sourceFile = new FileInfo(MobileAppDataPath + "\\AccountSystemSettings.xdb");
       var targetFile = new FileInfo(value.TrimEnd('\\') + "\\AccountSystemSettings.xdb");

       if (sourceFile.LastWriteTimeUtc > targetFile.LastWriteTimeUtc)
       {
        System.IO.File.Copy(MobileAppDataPath + "\\AccountSystemSettings.xdb", value.TrimEnd('\\') + "\\AccountSystemSettings.xdb", true);
       }
      }
     }

     // The path is stored after the copy, so if a copy throws, MobileAppDataPath stays unchanged.
     _mobileAppDataPath = value.TrimEnd('\\');
    }
   }
  }

  #endregion

  #region "LocalAppDataPath"

  private static string locappdatapath = null;
  public static string LocalAppDataPath
  {
   get
   {
    if (locappdatapath == null)
    {
     string localappdataEnvKey = "LOCALAPPDATA";
     // If LOCALAPPDATA is missing or empty, the roaming path is reused as is; it already carries
     // the GarreLix suffix.
     if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(localappdataEnvKey)))
      locappdatapath = AppDataPath;
     else
     {
      // Otherwise the path is built like AppDataPath: trimmed, given the GarreLix\FileSystemVShell
      // suffix, and created if absent.
      locappdatapath = Environment.GetEnvironmentVariable(localappdataEnvKey).TrimEnd('\\');
      locappdatapath += "\\GarreLix\\FileSystemVShell";

      if (!Directory.Exists(locappdatapath))
       EnsureDirectory(locappdatapath);
     }
    }

    return locappdatapath;
   }

   set
   {
    // Stored as given, without the trimming that AppDataPath's setter applies.
    locappdatapath = value;
   }
  }


  #endregion

  #region "AppDomainPath"

  public static string AppDomainPath
  {
   get
   {
    // Read fresh on each call with the trailing backslash removed, e.g. C:\App\ becomes C:\App.
    return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\');
   }
  }

  #endregion

  #endregion

  /// <summary>
  /// Creates each level of a backslash-separated path from the second segment on; the first, such
  /// as a drive, is taken as existing. For C:\Users\a it checks C:\Users, then C:\Users\a.
  /// </summary>
  internal static void EnsureDirectory(string dir)
  {
   var dirs = dir.Split('\\');
   string dirpth = dirs[0];
   bool lastOk = false;
   for (int i = 1; i < dirs.Length; ++i)
   {
    dirpth += "\\" + dirs[i];

    // Once one level was missing, every deeper level is created without checking, since none of
    // them can exist yet.
    if (lastOk || !Directory.Exists(dirpth))
    {
     lastOk = true;
     Directory.CreateDirectory(dirpth);
    }
   }
  }

  #endregion

  #region "Security Processing"

  public static bool ShowSVNFolder = false;
  private static GarreLix.FileSystem.Data.FileSystemVShellDB.DomainEntity _currAccessor = null;

  public static GarreLix.FileSystem.Data.FileSystemVShellDB.DomainEntity CurrAccessor
  {
   get
   {
    // Loaded through LoadLoadAccessIdentity with a null context; if the hook is unset or returns
    // null, the field stays null and the next read tries again.
    if (_currAccessor == null)
    {
     if (LoadLoadAccessIdentity != null)
      _currAccessor = LoadLoadAccessIdentity(null);
    }
    return _currAccessor;
   }

   set
   {
    _currAccessor = value;
   }
  }

  #endregion

  #region "Application Run Context"

  /// <summary>
  /// இந்த வேரியபிள், சிஸ்டம் சம்பந்தமான தகவல்கள் மற்றும் செயல்பாட்டுத் தகவல்களை, மென்பொருள் உள்ளே செயல்படும்போது சேமித்து வைக்கின்ற வேரியபிள் ஆகும்
  /// </summary>
  public static ApplicationRunContext AppRunContext { get { return appRunContext ?? (appRunContext = new ApplicationRunContext()); } }
  // Made on first use: its dependency properties need PresentationCore, which the providers' start does not (Mono has none).
  static ApplicationRunContext appRunContext;

  #endregion
 }
}
