/*
 * Builds the per-user data folder path from an environment variable named in app settings, appends
 * a fixed subpath and creates any missing levels through SetDirectory.
 */
using System;

using System.Configuration;



namespace GarreLix.FileSystem.View.FileSystemVShellDB
{    
    internal class App
    {
        private static App _curr;
        public static App Current
        {
            get
            {
                // The instance is created on first read, then reused.
                if (App._curr == null) App._curr = new App();
                return App._curr;
            }
        }

        public static string GetAppDataDir()
        {
            string appDataName;
            // The setting names the environment variable that holds the base folder; without it,
            // APPDATA is used.
            if (ConfigurationManager.AppSettings["environ_appdata_name"] != null) appDataName = ConfigurationManager.AppSettings["environ_appdata_name"];
            else appDataName = "APPDATA";
            // Trailing backslashes are trimmed so the appended subpath gets exactly one separator;
            // an unset variable yields null and TrimEnd throws.
            string tmpDir = Environment.GetEnvironmentVariable(appDataName).TrimEnd(new char[] { '\\' });


            tmpDir += "\\GarreLix\\FileSystemVShell";

            if (!System.IO.Directory.Exists(tmpDir)) App.SetDirectory(tmpDir);

            return tmpDir;
        }

        internal static void SetDirectory(string dir)
        {
            string[] ds = dir.Split(new char[] { '\\' });


            string dirTmp = ds[0];

            bool mkdir = false;
            // For C:\A\B with only C:\A present, this creates C:\A\B; after the first creation,
            // deeper levels skip the existence check.
            for (int i = 1; i < ds.Length; i++)
            {

                dirTmp += "\\" + ds[i];
                if (mkdir || !System.IO.Directory.Exists(dirTmp))
                {
                    mkdir = true;
                    System.IO.Directory.CreateDirectory(dirTmp);
                }

            }
        }

        public App()
        {
        }

        public static GarreLix.FileSystem.UI.FileSystemVShellDB._1979174488 UILayerReference = new GarreLix.FileSystem.UI.FileSystemVShellDB._1979174488();

    }
}
