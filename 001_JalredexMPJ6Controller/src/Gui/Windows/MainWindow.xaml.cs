/*
 * Main application window. The constructor loads settings, initializes the device and applies the
 * OEM theme when the configuration calls for it. It then shows a splash screen for about a second,
 * sets the culture and audio inputs, and opens the login page through PageSwitcher. Without a
 * connected device it runs in demo mode, where a one-hour timer shows a message and ends the
 * process. On closing, the current page can cancel; otherwise the device is disposed and modified
 * settings are saved.
 */
using Microsoft.Win32;
using NortaTra;
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.FileSystem.FileDialogs;
using Jalredex.MPJ6Controller.Gui.Pages;
using Jalredex.MPJ6Controller.Gui.Pages.Switchers;
using Jalredex.MPJ6Controller.Gui.Themes;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Localization;
using System;
using System.ComponentModel;
using System.Media;
using System.Windows;
using System.Windows.Controls;

namespace Jalredex.MPJ6Controller.Gui.Windows
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly Settings _settings;

        private readonly DeviceSingleton _device = DeviceSingleton.Instance;
        public static SaveFileDialog classGroupExportSaveFileDialog = FileDialogFactory.CreateSaveFileDialog(SaveFileDialogs.ClassGroupExportSaveFileDialog);
        public static OpenFileDialog classGroupImportOpenFileDialog = FileDialogFactory.CreateOpenFileDialog(OpenFileDialogs.ClassGroupImportOpenFileDialog);
        public static SaveFileDialog studentExportSaveFileDialog = FileDialogFactory.CreateSaveFileDialog(SaveFileDialogs.StudentExportSaveFileDialog);
        public static OpenFileDialog studentImportOpenFileDialog = FileDialogFactory.CreateOpenFileDialog(OpenFileDialogs.StudentImportOpenFileDialog);
        /// <summary>
        /// 3600 seconds times 1000 gives 3,600,000 ms, which is one hour in the millisecond units
        /// that Timer.Interval uses.
        /// </summary>
        const int DEMO_TIMEOUT = 3600 * 1000;
        System.Timers.Timer _demoTimer = new System.Timers.Timer();
        /// <summary>
        /// It is static so SetWindowTitle and other code can read DemoMode without a MainWindow
        /// instance.
        /// </summary>
        static bool _demoMode = false;
        public static bool DemoMode => _demoMode;

        SplashScreenWindow wnd = new SplashScreenWindow();

        public MainWindow()
        {
            _settings = SettingsReader.Read();

            // The device must be initialized before its Configuration is read, because the theme
            // choice depends on the OEM settings.
            _device.Init(_settings);

            var configuration = _device.Configuration;
            if (configuration.IsOem && configuration.OemId == OemId.Tordeza)
            {
                AppTheme.ChangeTheme(Theme.OEM_Tordeza_Default);
            }
            wnd.Show();
            // An empty action invoked at Render priority lets the splash screen finish rendering
            // before the thread sleeps. Without it, the window could stay blank for the whole
            // second.
            wnd.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => { }));
            System.Threading.Thread.Sleep(1000);
            wnd.Close();
            wnd = null;

            var settingsCulture = Globalization.ReadCultureFromSettings();
            // The culture is set before any localized string is fetched, including the demo-mode
            // message below.
            Globalization.SetCulture(settingsCulture);

            _device.SetAudioInputParameters(_settings.AudioInputs);

            InitializeComponent();

            // Demo mode is decided only once, from the connection state at startup.
            if (_device.IsConnected)
            {
                _demoMode = false;
            }
            else
            {
                _demoMode = true;
                _demoTimer.Interval = DEMO_TIMEOUT;
                _demoTimer.Enabled = true;
                // System.Timers.Timer raises Elapsed on a thread-pool thread, not on the UI
                // thread.
                _demoTimer.Elapsed += _demoTimer_Elapsed;
                _demoTimer.Start();
                MessageBoxes.MPJ6MessageBox.Show(Globalization.GetString("MsgStartingDemoMode"), Globalization.GetString("Information"));
            }

            string languageResourceName = Globalization.ReadCultureFromSettings();

            var loginPage = new LoginPage(_device, _settings, languageResourceName);

            PageSwitcher.pageSwitcher = this;
            PageSwitcher.Switch(loginPage, null);

            SetWindowTitle(String.Empty);
        }

        /// <summary>
        /// Disabling the timer first stops it from firing again while the message box is open.
        /// After the user dismisses the box, the process exits with code 0.
        /// </summary>
        private void _demoTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _demoTimer.Enabled = false;
            SystemSounds.Asterisk.Play();
            MessageBox.Show(Globalization.GetString("MsgDemoModeTimeOver"));
            System.Environment.Exit(0);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The current page decides first. If it sets Cancel, the device stays open and no
            // settings are written.
            PageSwitcher.NotifyWindowClosing(sender, e);

            if(e.Cancel)
            {
                return;
            }

                _device.Dispose();

                if (_settings.IsModified)
                {
                    SettingsWriter.Write(_settings);
                }
        }

        public void Navigate(Page newPage)
        {
            this.Content = newPage;
        }

        /// <summary>
        /// Sets the Window's title to the application's default name plus an optional extension
        /// </summary>
        public void SetWindowTitle(string title)
        {
            // If the MPJ6AppName resource is missing or is not a string, the title stays
            // unchanged. For an app name "App" in demo mode with title "Class", the result is "App
            // - [DEMO] - Class". An empty title adds no suffix.
            if (Application.Current.TryFindResource("MPJ6AppName") is string str)
            {
                if (MainWindow.DemoMode) str += " - [DEMO]";
                if (title != string.Empty) str += " - " + title;
                Title = str;
            }
        }
    }
}
