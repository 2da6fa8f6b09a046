/*
 * Modal dialog that shows a message above a text box filled with the initial text. The OK and
 * Cancel buttons set Result, whose setter sets DialogResult, and that closes a window opened with
 * ShowDialog. Callers read Text afterwards to get the edited string.
 */
#region Using Directives

using System.Windows;

#endregion

namespace Jalredex.MPJ6Controller.Gui.Windows
{
    public partial class TextEditWindow : Window
    {
        #region Public Properties

        /// <summary>
        /// Reads the text box directly, so after the dialog closes it returns what the user typed.
        /// </summary>
        public string Text
        {
            get { return textBoxString.Text; }
            set { textBoxString.Text = value; }
        }

        /// <summary>
        /// Cancel sets DialogResult to false and any other value sets it to true. Setting
        /// DialogResult on a window not shown with ShowDialog throws InvalidOperationException.
        /// </summary>
        public MessageBoxResult Result
        {
            get => _result;
            private set
            {
                _result = value;
                if (MessageBoxResult.Cancel == _result)
                {
                    DialogResult = false;
                    return;
                }

                DialogResult = true;
            }
        }

        #endregion Public Properties

        #region Constructors

        public TextEditWindow(string title, string message, string initialText)
        {
            InitializeComponent();

            Title = title;
            textBlockMessage.Text = message;
            textBoxString.Text = initialText;
        }

        #endregion Constructors

        #region Event Handlers

        #region Button OK

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
        }

        #endregion Button OK

        #region Button BtnCancel

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Cancel;
        }

        #endregion Button BtnCancel

        #endregion Event Handlers

        #region Fields

        private MessageBoxResult _result;

        #endregion Fields
    }
}
