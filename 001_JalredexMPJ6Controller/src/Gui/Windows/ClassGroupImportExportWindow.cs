/*
 * Shows a file as a table and lets the user change its delimiter and text qualifier, reloading the
 * preview after each change. The constructor sets up the view model and the preloader, then loads
 * the file once using the view model's initial selections. Each combo box change calls LoadFile
 * again, which puts a new table into the view model. The grid displays that table, and the caller
 * reads it through LoadedDataTable after OK or Cancel.
 */
using Jalredex.MPJ6Controller.Data.Databases.ClassGroups;
using System;
using System.Data;
using System.Windows;

namespace Jalredex.MPJ6Controller.Gui.Windows
{
    /// <summary>
    /// Logika interakcji dla klasy ClassGroupImportExportWindow.xaml
    /// </summary>
    public partial class ClassGroupImportExportWindow : Window
    {
        #region Fields

        /// <summary>
        /// Ścieżka do przetwarzanego pliku
        /// </summary>
        private readonly String _fileName;

        /// <summary>
        /// Model widoku okna
        /// </summary>
        private readonly ClassGroupImportExportWindowViewModel _viewModel;

        /// <summary>
        /// Preloader do wstępnego załadowania importowanych lub eksportowanych danych z/do pliku
        /// </summary>
        private readonly ClassGroupPreloader _preloader;

        #endregion

        #region Properties

        /// <summary>
        /// Przeztwarzane dane
        /// </summary>
        public DataTable LoadedDataTable
        {
            get
            {
                // Reads from the view model, which is also the grid's ItemsSource, so the caller
                // receives the same table object that was last shown in the preview.
                return _viewModel.DataTable;
            }

            private set
            {
                _viewModel.DataTable = value;
            }

        }

        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor 
        /// </summary>
        /// <param name="fileName">Ścieżka do przeztwarzanego pliku</param>
        public ClassGroupImportExportWindow(String fileName)
        {
            _fileName = fileName;
            _viewModel = new ClassGroupImportExportWindowViewModel();
            // The DataContext is set before InitializeComponent so the XAML bindings find the view
            // model as soon as they are created.
            DataContext = _viewModel;
            InitializeComponent();

            // The preloader is created after InitializeComponent, so LoadFile cannot run before
            // this line; the IsInitialized checks in the handlers depend on that.
            _preloader = new ClassGroupPreloader(fileName);

            // The first load uses whatever delimiter and qualifier the view model selects by
            // default.
            LoadFile();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Przeztwarza plik i ładuje do przetwarzanego datatable
        /// </summary>
        private void LoadFile()
        {
            // When preloading is not supported, LoadedDataTable keeps its previous value and the
            // preview does not change.
            if (_preloader.IsPreloadSupported)
            {
                Char delimiter = _viewModel.SelectedDelimiter;
                Char textQualifier = _viewModel.SelectedTextQualifier;

                LoadedDataTable = _preloader.Preload(delimiter, textQualifier);
            }
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Nowy delimiter został ustawiony. Zmiana separatora ma obecnie wpływ tylko w przypadku importu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Delimiters_SelectionChanged(Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Skips SelectionChanged events raised while the XAML is still loading, before the
            // preloader has been created.
            if (IsInitialized)
            {
                LoadFile();
            }
        }

        /// <summary>
        /// Nowy znak kwalifikujący został ustawiony
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_TextQualifier_SelectionChanged(Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (IsInitialized)
            {
                LoadFile();
            }
        }

        /// <summary>
        /// Przycisk OK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult only works on a window opened with ShowDialog, so the caller
            // must open this window that way.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Przycisk Cancel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Ustawia dane testowe
        /// </summary>
        private void SetTestData()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Imię");
            table.Columns.Add("Nawisko");
            table.Rows.Add("Adam", "Mickiewicz");
            table.Rows.Add("Bolesław", "Chrobry");
            table.Rows.Add("Aleksander", "Wielki");
            table.Rows.Add("Chingis", "Chan");
            table.Rows.Add("Herman", "Cortez");

            LoadedDataTable = table;
        }

        #endregion

    }
}
