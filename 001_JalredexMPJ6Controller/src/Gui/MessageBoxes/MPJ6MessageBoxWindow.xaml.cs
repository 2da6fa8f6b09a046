/*
 * A modal dialog window that binds to its own properties. Caption, Message and MessageIcon raise
 * PropertyChanged, so any XAML bindings to them refresh when they are set. Buttons decides which
 * of the four XAML buttons are visible. Each button's click handler stores a MessageBoxResult, and
 * that setter also sets DialogResult, which ends a ShowDialog call. The caller configures the
 * properties, calls ShowDialog, then reads MessageBoxResult.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Jalredex.MPJ6Controller.Gui.MessageBoxes
{
    /// <summary>
    /// Interaction logic for MPJ6MessageBoxWindow.xaml
    /// </summary>
    public partial class MPJ6MessageBoxWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// These are the texts shown when the caller never sets Caption or Message.
        /// </summary>
        private string                      _caption = "MessageBox.";
        private string                      _message = "Message text.";
        private MPJ6MessageBoxIcon          _messageIcon;
        private MPJ6MessageBoxButtons       _buttons;
        private MessageBoxResult            _result;

        public MPJ6MessageBoxWindow()
        {
            InitializeComponent();
            
            // Bindings declared in the window resolve against this instance's own properties.
            DataContext = this;
        }

        public string Caption
        {
            set
            {
                _caption = value;
                NotifyPropertyChanged();
            }

            get
            {
                return _caption;
            }
        }

        public string Message
        {
            set
            {
                _message = value;
                NotifyPropertyChanged();
            }

            get
            {
                return _message;
            }
        }

        public MPJ6MessageBoxIcon MessageIcon
        {
            set
            {
                _messageIcon = value;
                NotifyPropertyChanged();
            }

            get
            {
                return _messageIcon;
            }

        }

        /// <summary>
        /// The setter applies button visibility at once but raises no PropertyChanged. Until
        /// Buttons is assigned, all four buttons keep their XAML default and are visible.
        /// </summary>
        public MPJ6MessageBoxButtons Buttons
        {
            set
            {
                _buttons = value;
                ShowHideButtons(_buttons);
            }

            get
            {
                return _buttons;
            }
        }

        public MessageBoxResult MessageBoxResult
        {
            get
            {
                return _result;
            }

            private set
            {
                _result             = value;
                // Only Cancel maps to false, while OK, Yes and No all map to true. For example,
                // pressing No gives DialogResult true, so a caller must read MessageBoxResult to
                // tell Yes from No.
                DialogResult        = MessageBoxResult.Cancel != _result;
            }
        }

        /// <summary>
        /// Hidden buttons still take up their layout space in the StackPanel, so the visible
        /// buttons keep their positions. A value not matched by any case leaves the current
        /// visibility unchanged.
        /// </summary>
        private void ShowHideButtons(MPJ6MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MPJ6MessageBoxButtons.OK:

                    {
                        BtnOK.Visibility        = Visibility.Visible;
                        BtnYes.Visibility       = Visibility.Hidden;
                        BtnNo.Visibility        = Visibility.Hidden;
                        BtnCancel.Visibility    = Visibility.Hidden;                        
                    }

                    break;

                case MPJ6MessageBoxButtons.OkCancel:

                    {
                        BtnOK.Visibility        = Visibility.Visible;
                        BtnYes.Visibility       = Visibility.Hidden;
                        BtnNo.Visibility        = Visibility.Hidden;
                        BtnCancel.Visibility    = Visibility.Visible;
                    }

                    break;

                case MPJ6MessageBoxButtons.YesNo:

                    {
                        BtnOK.Visibility        = Visibility.Hidden;
                        BtnYes.Visibility       = Visibility.Visible;
                        BtnNo.Visibility        = Visibility.Visible;
                        BtnCancel.Visibility    = Visibility.Hidden;
                    }

                    break;

                case MPJ6MessageBoxButtons.YesNoCancel:

                    {
                        BtnOK.Visibility        = Visibility.Hidden;
                        BtnYes.Visibility       = Visibility.Visible;
                        BtnNo.Visibility        = Visibility.Visible;
                        BtnCancel.Visibility    = Visibility.Visible;
                    }

                    break;
            }
        }

        /// <summary>
        /// Going through the private setter both records the choice and sets DialogResult, which
        /// closes a dialog shown with ShowDialog.
        /// </summary>
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult = MessageBoxResult.OK;
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult = MessageBoxResult.Yes;
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult = MessageBoxResult.No;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult = MessageBoxResult.Cancel;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name. For example, a call
        /// from the Caption setter raises the event for "Caption".
        /// </summary>
        protected virtual void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
        {
            // When nothing has subscribed, the event is not raised.
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
