/*
 * Turns button clicks on the shortcut list into events that carry the list index of the item
 * concerned. The drawer itself holds no shortcut data. Edit and Delete use the selected index.
 * Open uses the index of the row whose button was clicked. The Edit button stays hidden until an
 * item is selected.
 */
using System.Windows;
using System.Windows.Controls;

namespace Jalredex.MPJ6Controller.Gui.Controls.Drawers {
    public partial class RunApplicationDrawer : DrawerBase {
        public delegate void AddButtonClickedHandler();
        public delegate void EditButtonClickedHandler(int index);
        public delegate void DeleteButtonClickedHandler(int index);
        public delegate void OpenButtonClickedHandler(int index);
        
        public event AddButtonClickedHandler AddButtonClicked;
        public event EditButtonClickedHandler EditButtonClicked;
        public event DeleteButtonClickedHandler DeleteButtonClicked;
        public event OpenButtonClickedHandler OpenButtonClicked;

        public RunApplicationDrawer() {
            InitializeComponent();
            // Hidden makes the button invisible but keeps its layout space, so the other buttons
            // do not move when it appears.
            EditButton.Visibility = Visibility.Hidden;
        }

        #region GUI Actions

        private void CloseCrossButton_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void AddButton_Click(object sender, RoutedEventArgs e) {
            // If no handler is subscribed, the click does nothing.
            AddButtonClicked?.Invoke();
        }

        private void EditButton_Click(object sender, RoutedEventArgs e) {
            int index = ShortcutListView.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected, so no event is raised in that case.
            if (index > -1) {
                EditButtonClicked?.Invoke(index);
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e) {
            int index = ShortcutListView.SelectedIndex;
            if (index > -1) {
                DeleteButtonClicked?.Invoke(index);
            }
        }

        private void ShortcutListViewItem_OpenButton_Click(object sender, RoutedEventArgs e) {
            // The Open button sits inside a row, so its DataContext is that row's item. IndexOf
            // then finds the item's position in the list. For example, a click on the third row's
            // button raises OpenButtonClicked with 2.
            FrameworkElement element = sender as FrameworkElement;
            if (element != null) {
                var dataContext = element.DataContext;
                int index = ShortcutListView.Items.IndexOf(dataContext);
                if (index > -1) {
                    OpenButtonClicked?.Invoke(index);
                }
            }
        }

        private void ShortcutListView_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            int index = ShortcutListView.SelectedIndex;
            // Only an index of -1 hides the Edit button. Any selection shows it.
            EditButton.Visibility = (index == -1) ? Visibility.Hidden : Visibility.Visible;
        }

        #endregion GUI Actions
    }
}
