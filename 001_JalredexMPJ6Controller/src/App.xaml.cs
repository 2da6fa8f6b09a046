using System;
using System.IO;
using System.Windows;

using Jalredex.MPJ6Controller.Gui.Themes;
using Jalredex.MPJ6Controller.Gui.Windows;
using Jalredex.MPJ6Controller.Localization;

namespace Jalredex.MPJ6Controller.WPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Folder of the program's data files (settings, databases, user preferences).
        /// </summary>
        public static readonly string ProgramDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Jalredex", "MPJ6");

        public static readonly string SettingsFileName = Path.Combine(ProgramDataPath, "settings.mpj");

        public static readonly string UserAccountsDataBaseFileName = Path.Combine(ProgramDataPath, "useraccounts.mpj");

        public static readonly string ClassGroupDataBaseFileName = Path.Combine(ProgramDataPath, "classgroups.mpj");

        /// <summary>
        /// Creates the data folder, sets the culture and the default theme and opens the main window.
        /// The splash screen is the first window created, so the application only ends with the main window.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            Directory.CreateDirectory(ProgramDataPath);
            Globalization.SetCulture(Globalization.ReadCultureFromSettings());
            AppTheme.ChangeTheme(Theme.Jalredex_Default);

            var mainWindow = new MainWindow();
            MainWindow = mainWindow;
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            mainWindow.Show();
        }
    }
}
