/*
 * Code-behind for a settings page that edits the logged-in user's preferences through a view model
 * bound as the DataContext. The constructor builds the view model from the device and the user's
 * Preferences, then copies the background type, image and solid color into it. The language and
 * background handlers change that Preferences object and write it with UserPreferencesWriter; the
 * image and color-dialog paths also push the new value into the view model. The update check asks
 * UpdateChecker and reports its flags in message boxes. Going back saves page settings and
 * preferences before switching pages.
 */
namespace Jalredex.MPJ6Controller.Gui.Controls.Pages
{
	using System;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;

	using Configuration.User;

	using Data.Databases.UserAccounts;

	using FileSystem;

	using Gui.MessageBoxes;
	using Gui.Pages.Switchers;
	using Gui.ViewModels;
	using Gui.Windows;

	using Hardware.MainUnit;

	using Helpers;

	using Internet.Updates;

	using Localization;

	using Properties;

	using MouseEventArgs = System.Windows.Input.MouseEventArgs;
	using ColorDialog = System.Windows.Forms.ColorDialog;
	using DialogResult = System.Windows.Forms.DialogResult;
	using SolidColorBrush = System.Windows.Media.SolidColorBrush;
	using Color = System.Drawing.Color;

	/// <summary>
	/// Interaction logic for SettingsPage.xaml
	/// </summary>
	public partial class SettingsPage
	{
		/// <summary>
		/// The user whose Preferences object is read at construction and changed and written by the
		/// preference handlers.
		/// </summary>
		private readonly UserAccount _loggedUser;

		private readonly DeviceSingleton _device;

		/// <summary>
		/// Also the DataContext, so bindings in the XAML read and write this instance.
		/// </summary>
		private readonly SettingsPageViewModel _viewModel;

		public SettingsPage(DeviceSingleton device, UserAccount loggedUser)
		{
			_device = device;
			_loggedUser = loggedUser;

			var userPreferences = _loggedUser.Preferences;
			// The DataContext is set before InitializeComponent, so bindings resolve against the
			// view model as soon as the XAML is loaded.
			this._viewModel = new SettingsPageViewModel(_device, userPreferences);
			this.DataContext = this._viewModel;

			this.InitializeComponent();

			// Stored values are copied in after InitializeComponent, once the bound controls
			// exist.
			this._viewModel.BackgroundType = userPreferences.BackgroundType;
			var backgroundImagePath = userPreferences.BackgroundImagePath;
			this.LoadBackgroundImage(this._viewModel, backgroundImagePath);

			// The color is kept as a packed uint and turned into both a brush and a Color for the
			// view model.
			var uintColor = userPreferences.BackgroundSolidColor;
			this.SetStudentsListViewBackgroundSolidBrush(uintColor);

			this._viewModel.StudentsListViewBackgroundSolidColor = ColorHelper.UintToColor(uintColor);
		}

		/// <summary>
		/// Builds a new SolidColorBrush each call from the packed uint, so the view model always
		/// gets a fresh brush object.
		/// </summary>
		private void SetStudentsListViewBackgroundSolidBrush(uint uintColor)
		{
			var color = ColorHelper.UintToColor(uintColor);
			this._viewModel.StudentsListViewBackgroundSolidBrush = new SolidColorBrush(color);
		}

		/// <summary>
		/// A null path leaves the current image untouched; fileName must be absolute, as the Uri is
		/// built with UriKind.Absolute.
		/// </summary>
		private void LoadBackgroundImage(SettingsPageViewModel viewModel, string fileName)
		{
			if (fileName == null)
			{
				return;
			}

			try
			{
				var bitmapImage = new BitmapImage();
				// The image is loaded at EndInit; the view model is only assigned afterwards, so a
				// missing directory or file leaves BackgroundBitmapImage as it was.
				bitmapImage.BeginInit();
				bitmapImage.UriSource = new Uri(fileName, UriKind.Absolute);
				bitmapImage.EndInit();

				viewModel.BackgroundBitmapImage = bitmapImage;
			}
			catch (DirectoryNotFoundException)
			{
			}
			catch (FileNotFoundException)
			{
			}
		}

		/// <summary>
		/// Returns to StartPage.xaml.
		/// </summary>
		private void Button_Back_Click(object sender, RoutedEventArgs e)
		{
			// Both stores are saved before navigating, so changes made on this page are persisted
			// before it is left.
			Properties.SettingsPage.Default.Save();
			UserPreferencesWriter.Write(this._loggedUser.Preferences);

			PageSwitcher.SwitchBack();
		}

		private void ComboBox_Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// SelectionChanged can fire while InitializeComponent sets the initial selection; the
			// guard keeps that from changing culture or writing preferences.
			if (this.IsInitialized)
			{
				var selectedLanguage = this._viewModel.SelectedLanguage;
				if (selectedLanguage != null)
				{
					// The culture is switched first, then the choice is stored as the user's
					// language.
					Globalization.SetCulture(selectedLanguage);

					var preferences = this._loggedUser.Preferences;
					preferences.Language = selectedLanguage;
					UserPreferencesWriter.Write(preferences);
				}
			}
		}

		private void Button_AppPathBrowse_Click(object sender, RoutedEventArgs e)
		{
			// The chosen path is only shown in a message box; nothing is stored.
			var openFileDialog = new Microsoft.Win32.OpenFileDialog();

			var result = openFileDialog.ShowDialog();
			if (result == true)
			{
				MPJ6MessageBox.Show(openFileDialog.FileName, "", MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
			}
		}

		private void Button_CheckForUpdates_Click(object sender, RoutedEventArgs e)
		{
			// In demo mode no server is contacted; the user is just told no update exists.
			if (MainWindow.DemoMode)
			{
				MPJ6MessageBox.Show(Globalization.GetString("NoUpdateAvailable"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
				return;
			}

			var updater = new UpdateChecker();
			try
			{
				// Fills the up-to-date and update-available flags; a WebException from the network
				// is caught below.
				updater.CheckUpdateAvailable();

				// If both parts are current, one message; if neither has an update, "no update";
				// otherwise firmware and application are reported separately, so up to two boxes
				// appear.
				if (updater.IsApplicationUpToDate && updater.IsFirmwareUpToDate)
				{
					MPJ6MessageBox.Show(Globalization.GetString("MsgApplicationAndFirmwareUpToDate"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
				}
				else if (!updater.IsApplicationUpdateAvailable && !updater.IsFirmwareUpdateAvailable)
				{
					MPJ6MessageBox.Show(Globalization.GetString("NoUpdateAvailable"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
				}
				else
				{
					// The firmware box appears only when firmware is outdated and an update
					// exists, e.g. outdated firmware with an update and a current application
					// shows this box, then "ApplicationIsUpToDate".
					if (!updater.IsFirmwareUpToDate && updater.IsFirmwareUpdateAvailable)
					{
						// Layout: blank line, section label, blank line,
						// "AvailableUpdate:<tab>Version  <version>", blank line, administrator
						// note.
						StringBuilder firmwareVersionsInfoSb = new StringBuilder();
						firmwareVersionsInfoSb.AppendLine();
						firmwareVersionsInfoSb.AppendLine(Globalization.GetString("Page_SettingsPage_Lab_MainUnit"));
						firmwareVersionsInfoSb.AppendLine();
						firmwareVersionsInfoSb.Append(Globalization.GetString("AvailableUpdate"));
						firmwareVersionsInfoSb.Append(":\t");
						firmwareVersionsInfoSb.Append(Globalization.GetString("Version"));
						firmwareVersionsInfoSb.Append("  ");
						firmwareVersionsInfoSb.AppendLine(updater.UpdateInfo.Firmware.Version);
						firmwareVersionsInfoSb.AppendLine();
						firmwareVersionsInfoSb.AppendLine(Globalization.GetString("OnlyAdministratorCanInstallUpdate"));

						MPJ6MessageBox.Show(firmwareVersionsInfoSb.ToString(), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
					}

					// Evaluated regardless of the firmware branch above.
					if (updater.IsApplicationUpToDate)
					{
						MPJ6MessageBox.Show(Globalization.GetString("ApplicationIsUpToDate"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
					}
					else if (updater.IsApplicationUpdateAvailable)
					{
						StringBuilder updateVersionsInfoSb = new StringBuilder();
						updateVersionsInfoSb.AppendLine();
						updateVersionsInfoSb.AppendLine(Globalization.GetString("Page_SettingsPage_Lab_Application"));
						updateVersionsInfoSb.AppendLine();
						updateVersionsInfoSb.Append(Globalization.GetString("AvailableUpdate"));
						updateVersionsInfoSb.Append(":\t");
						updateVersionsInfoSb.Append(Globalization.GetString("Version"));
						updateVersionsInfoSb.Append("  ");
						updateVersionsInfoSb.AppendLine(updater.UpdateInfo.Application.Version);
						updateVersionsInfoSb.AppendLine();
						updateVersionsInfoSb.AppendLine(Globalization.GetString("OnlyAdministratorCanInstallUpdate"));

						MPJ6MessageBox.Show(updateVersionsInfoSb.ToString(), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
					}
					else
					{
						// Reached when the application is outdated but has no update, which here
						// means only a firmware update put us in this branch.
						MPJ6MessageBox.Show(Globalization.GetString("NoUpdateAvailable"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
					}
				}
			}
			catch (WebException)
			{
				// Only WebException is handled; any other exception from the check propagates out
				// of the handler.
				MPJ6MessageBox.Show(Globalization.GetString("CantConnectToServer"), Globalization.GetString("Error"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
			}
		}

		private void BackgroundNoneButton_Click(object sender, RoutedEventArgs e)
		{
			this.StoreBackgroundTypeInPreferences(BackgroundType.None);
		}

		private void BackgroundDefaultButton_Click(object sender, RoutedEventArgs e)
		{
			this.StoreBackgroundTypeInPreferences(BackgroundType.Default);
		}

		private void BackgroundSolidButton_Click(object sender, RoutedEventArgs e)
		{
			this.StoreBackgroundTypeInPreferences(BackgroundType.Solid);
		}

		private void BackgroundImageButton_Click(object sender, RoutedEventArgs e)
		{
			this.StoreBackgroundTypeInPreferences(BackgroundType.Image);
		}

		/// <summary>
		/// Writes preferences on every click, even when the type is unchanged; the view model is
		/// not touched here.
		/// </summary>
		private void StoreBackgroundTypeInPreferences(BackgroundType backgroundType)
		{
			var userPreferences = _loggedUser.Preferences;

			userPreferences.BackgroundType = backgroundType;

			UserPreferencesWriter.Write(userPreferences);
		}

		private void BrowseImageButton_Click(object sender, RoutedEventArgs e)
		{
			var allowedExtensions = new[] { FileFilters.AllImages };

			var userPreferences = _loggedUser.Preferences;

			var dialog = new Microsoft.Win32.OpenFileDialog
			{
				Filter = FileFilters.Combine(allowedExtensions),
				DefaultExt = ".jpg",
				InitialDirectory = Path.GetDirectoryName(userPreferences.BackgroundImagePath)
			};

			var result = dialog.ShowDialog();
			if (result == true)
			{
				var backgroundImagePath = dialog.FileName;

				// The path is stored before loading, so it stays saved even if the file then
				// proves missing and the load is skipped.
				userPreferences.BackgroundImagePath = backgroundImagePath;

				UserPreferencesWriter.Write(userPreferences);

				LoadBackgroundImage(_viewModel, backgroundImagePath);
			}
		}

		private void SelectColorButton_Click(object sender, RoutedEventArgs e)
		{
			this.StoreBackgroundColor();
		}

		private void Rectangle_MouseUp(object sender, MouseButtonEventArgs e)
		{
			this.StoreBackgroundColor();
		}

		/// <summary>
		/// Shared by the button and the preview rectangle; cancelling the dialog changes nothing.
		/// </summary>
		private void StoreBackgroundColor()
		{
			var dialog = new ColorDialog
			{
				FullOpen = true
			};

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				Color color = dialog.Color;

				// ToArgb returns a signed int; the cast keeps its bits, e.g. opaque red gives
				// -65536, stored as 0xFFFF0000 (4294901760).
				var uintColor = (uint)color.ToArgb();

				var preferences = this._loggedUser.Preferences;
				// Preferences are written only when the color changed, but the view model is
				// refreshed either way.
				if (preferences.BackgroundSolidColor != uintColor)
				{
					preferences.BackgroundSolidColor = uintColor;
					UserPreferencesWriter.Write(preferences);
				}

				this._viewModel.StudentsListViewBackgroundSolidColor = ColorHelper.UintToColor(uintColor);
				this.SetStudentsListViewBackgroundSolidBrush(uintColor);
			}
		}

		private void BackgroundColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color?> e)
		{
			// The guard skips changes fired while the XAML is still initializing.
			if (this.IsInitialized)
			{
				if (e.NewValue != null)
				{
					// NewValue was checked for null, so GetValueOrDefault yields the picked color,
					// not default black.
					var color = e.NewValue.GetValueOrDefault();
					var uintColor = ColorHelper.ColorToUint(color);

					// Unlike StoreBackgroundColor, only the preferences are updated here, not the
					// view model color or brush.
					var preferences = this._loggedUser.Preferences;
					if (preferences.BackgroundSolidColor != uintColor)
					{
						preferences.BackgroundSolidColor = uintColor;
						UserPreferencesWriter.Write(preferences);
					}
				}
			}
		}
	}
}
