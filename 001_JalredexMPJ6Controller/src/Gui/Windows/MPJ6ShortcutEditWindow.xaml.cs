/*
 * Code-behind for a modal dialog that exposes the label and path text boxes directly as string
 * properties. OK and Cancel clicks become a Result that also sets DialogResult, which closes a
 * window opened with ShowDialog. A caller fills Label and Path, shows the dialog, then reads them
 * back when Result is OK.
 */
using System.Windows;
using Microsoft.Win32;

namespace Jalredex.MPJ6Controller.Gui.Windows
{
    /// <summary>
    /// Interaction logic for MPJ6ShortcutEditWindow.xaml
    /// </summary>
    public partial class MPJ6ShortcutEditWindow
    {
        #region Properties

        /// <summary>
        /// Reads and writes go straight to the text box, so the value is always what the user has
        /// typed.
        /// </summary>
        public string Label
        {
            get { return TextBox_Label.Text; }
            set { TextBox_Label.Text = value; }
        }

        public string Path
        {
            get { return TextBox_Path.Text; }
            set { TextBox_Path.Text = value; }
        }

        public MessageBoxResult Result
        {
            get { return _result; }
            private set
            {
                _result = value;
                // Only Cancel maps to false; every other value, including OK, maps to true.
                DialogResult = MessageBoxResult.Cancel != _result;
            }
        }
        #endregion

        #region Constructors

        public MPJ6ShortcutEditWindow()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Cancel;
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as no choice, which leaves the existing path unchanged.
            if (true == openFileDialog.ShowDialog())
            {
                Path = openFileDialog.FileName;
            }
        }

        #endregion

        #region Privates

        private MessageBoxResult _result;

        #endregion
    }
}
