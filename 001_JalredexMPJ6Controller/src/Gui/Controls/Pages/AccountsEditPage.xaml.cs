/*
 * Lets the user list, add, edit and delete user accounts, keeping the on-screen state in a view
 * model that is also the page's data context. Add and Edit both enter edit mode, and
 * _isNewUserAccount records which one did. Save checks that the name and password are not empty
 * and that the name is not already taken, writes both to the account and saves the database. Save
 * and Cancel both end through EndEditUserAccount, which restores the controls according to that
 * flag. A new account reaches the database only when Save succeeds.
 */
using System.Windows;
using System.Windows.Controls;
using Jalredex.MPJ6Controller.Helpers;
using Jalredex.MPJ6Controller.Gui.MessageBoxes;
using Jalredex.MPJ6Controller.Gui.Pages.Switchers;
using Jalredex.MPJ6Controller.Gui.ViewModels;
using Jalredex.MPJ6Controller.Gui.Windows;
using Jalredex.MPJ6Controller.Localization;
using Jalredex.MPJ6Controller.Data.Databases.UserAccounts;

// ReSharper disable InconsistentNaming

namespace Jalredex.MPJ6Controller.Gui.Controls.Pages
{
    /// <summary>
    /// Interaction logic for AccountsEditPage.xaml
    /// </summary>
    public partial class AccountsEditPage : Page, IWindowClosing
    {
        /// <summary>
        /// Set to true by Add and to false by Edit. It chooses between the new and existing save
        /// paths and decides which controls EndEditUserAccount shows again.
        /// </summary>
        private bool _isNewUserAccount;

        private readonly AccountsEditPageViewModel _viewModel;
        private readonly UserAccountDatabaseManager _userAccountDatabaseManager;

        public AccountsEditPage(UserAccountDatabaseManager userAccountDatabaseManager)
        {
            _userAccountDatabaseManager = userAccountDatabaseManager;

            // The view model is set as the data context before InitializeComponent, so the XAML
            // bindings find it as soon as the page is built.
            _viewModel = new AccountsEditPageViewModel(_userAccountDatabaseManager);
            DataContext = _viewModel;

            InitializeComponent();
        }

        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            PageSwitcher.SwitchBack();
        }

        private void Button_AddUser_Click(object sender, RoutedEventArgs e)
        {
            _isNewUserAccount = true;

            // Edit and Delete are hidden because the account being edited is not in the list yet.
            // Index -1 clears the list selection; if that raises SelectionChanged, SetEditedUser
            // ignores the null selection.
            _viewModel.EditAndDeleteButtonVisibility = Visibility.Hidden;
            _viewModel.SelectedUserAccountIndex = -1;

            // The empty account is not added to the database here, so cancelling discards it.
            var emptyUserAccount = UserAccountDatabaseManager.CreateUserAccount(AccountType.Standard);
            SetEditedUser(emptyUserAccount);

            EnableControlsToEditUserAccount();
        }

        private void Button_DeleteUser_Click(object sender, RoutedEventArgs e)
        {
            UserAccount userAccount = _viewModel.SelectedUserAccount;
            if (userAccount == null) return;

            // Only an administrator at list position 0 is protected; an administrator at any other
            // position can be deleted.
            if (userAccount.IsAdministrator && _viewModel.SelectedUserAccountIndex == 0)
            {
                MPJ6MessageBox.Show(Globalization.GetString("MsgAdminAccountCantBeDeleted"),
                    Globalization.GetString("Warning"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                return;
            }

            MessageBoxResult messageBoxResult = MPJ6MessageBox.Show(Globalization.GetString("ConfirmDeletingAccount"),
                Globalization.GetString("Confirm"), MPJ6MessageBoxButtons.YesNo, MPJ6MessageBoxIcon.None);

            if (messageBoxResult == MessageBoxResult.Yes)
            {
                // The index is read before the selection is cleared, because clearing resets it to
                // -1. The list then holds no selection pointing at the account being removed.
                int deletedUserIndex = _viewModel.SelectedUserAccountIndex;
                _viewModel.SelectedUserAccountIndex = -1;

                _userAccountDatabaseManager.DeleteUserAccountAt(deletedUserIndex);
                _userAccountDatabaseManager.SaveDatabase();
            }
        }

        private void listView_UserAccounts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetEditedUser(_viewModel.SelectedUserAccount);
        }

        /// <summary>
        /// A null account is ignored, so clearing the selection leaves the previously edited
        /// account in place. Administrator accounts cannot change their account type.
        /// </summary>
        private void SetEditedUser(UserAccount userAccount)
        {
            if (userAccount == null) return;

            _viewModel.EditedUserAccount = userAccount;
            _viewModel.CanChangeAccountType = !userAccount.IsAdministrator;
        }

        /// <summary>
        /// Does nothing when no account is selected. Changes reach the account object only when
        /// Save copies the text box values into it.
        /// </summary>
        private void Button_EditUser_Click(object sender, RoutedEventArgs e)
        {
            UserAccount userAccount = _viewModel.SelectedUserAccount;

            if (userAccount != null)
            {
                _isNewUserAccount = false;
                EnableControlsToEditUserAccount();
                _viewModel.EditedUserAccount = userAccount;
                _viewModel.CanChangeAccountType = !userAccount.IsAdministrator;
            }
        }

        private void EnableControlsToEditUserAccount()
        {
            _viewModel.IsUserDataBorderEnabled = true;
            _viewModel.UserDataVisibility = Visibility.Visible;

            _viewModel.PasswordCancelAndSaveVisibility = Visibility.Visible;
            _viewModel.IsUserAccountsListViewEnabled = false;
        }
        
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            // If the name or the password is empty, a warning is shown and the page stays in edit
            // mode.
            if (IsValidUserNameAndPassword())
            {
                if (_isNewUserAccount)
                {
                    SaveNewUserData();
                }
                else
                {
                    SaveExistingUserData();
                }
            }
            else
            {
                MPJ6MessageBox.Show(Globalization.GetString("MsgErrInvalidUserNameOrPassword"), Globalization.GetString("Warning"),
                MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
            }
        }

        private void SaveNewUserData()
        {
            string userName = TextBox_UserName.Text;
            string password = PasswordBox_Password.Password;

            // Any existing account with the same name blocks the add.
            if (DoesUserAccountExists(userName))
            {
                MPJ6MessageBox.Show(Globalization.GetString("MsgErrUserAccountAlreadyExists"),
                    Globalization.GetString("Warning"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                return;
            }

            UserAccount userAccount = this._viewModel.EditedUserAccount;

            if (userAccount != null)
            {
                // The account is added first, and SaveUserData then sets its fields and saves the
                // whole database, so the new entry is saved with its name and password. The
                // returned index is used to select the new account after editing ends.
                int newUserIndex = this._userAccountDatabaseManager.AddUserAccount(userAccount);

                SaveUserData(userAccount, userName, password);
                EndEditUserAccount();

                _viewModel.SelectedUserAccountIndex = newUserIndex;
            }
        }

        private void SaveExistingUserData()
        {
            UserAccount userAccount = _viewModel.SelectedUserAccount;

            if (userAccount != null)
            {
                string userName = TextBox_UserName.Text;
                string password = PasswordBox_Password.Password;

                // The clash check compares references, so an account may keep its own name.
                // Example: saving "anna" unchanged finds the same object, and the save goes ahead.
                UserAccount sameNameUserAccount = _userAccountDatabaseManager.FindAccountByUserName(userName);
                if ((sameNameUserAccount != null) && (sameNameUserAccount != userAccount))
                {
                    MPJ6MessageBox.Show(Globalization.GetString("MsgErrUserAccountAlreadyExists"),
                        Globalization.GetString("Warning"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                    return;
                }

                SaveUserData(userAccount, userName, password);
                EndEditUserAccount();
            }
        }

        /// <summary>
        /// The typed values are stored as they are, and the whole database is written.
        /// </summary>
        private void SaveUserData(UserAccount userAccount, string userName, string password)
        {
            userAccount.UserName = userName;
            userAccount.Password = password;

            _userAccountDatabaseManager.SaveDatabase();
        }

        private bool IsValidUserNameAndPassword()
        {
            string userName = TextBox_UserName.Text;
            string password = PasswordBox_Password.Password;

            return IsPasswordOK(password) && IsUserNameOK(userName);
        }

        private bool IsPasswordOK(string password)
        {
            return StringHelper.IsStringNotEmpty(password);
        }

        private bool IsUserNameOK(string userName)
        {
            return StringHelper.IsStringNotEmpty(userName);
        }

        private bool DoesUserAccountExists(string userName)
        {
            return _userAccountDatabaseManager.FindAccountByUserName(userName) != null;
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (_isNewUserAccount)
            {
                _viewModel.EditedUserAccount = null;
            }

            EndEditUserAccount();
        }

        /// <summary>
        /// After adding or cancelling a new account, the user data area and the Edit and Delete
        /// buttons are hidden. After editing an existing account they stay visible. In both cases
        /// the list is unlocked and the password box is cleared, so the typed password does not
        /// stay in the control.
        /// </summary>
        private void EndEditUserAccount()
        {
            if (_isNewUserAccount)
            {
                _viewModel.EditAndDeleteButtonVisibility = Visibility.Hidden;
                _viewModel.UserDataVisibility = Visibility.Hidden;
            }
            else
            {
                _viewModel.EditAndDeleteButtonVisibility = Visibility.Visible;
                _viewModel.UserDataVisibility = Visibility.Visible;
            }

            _viewModel.IsUserDataBorderEnabled = false;
            _viewModel.PasswordCancelAndSaveVisibility = Visibility.Hidden;
            _viewModel.IsUserAccountsListViewEnabled = true;

            PasswordBox_Password.Password = "";
        }

        private void textBox_UserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Replacing the text moves the caret, so its position is saved and restored.
            // SetCurrentValue changes the value without replacing any binding on the Text
            // property.
            int caretIndex = TextBox_UserName.SelectionStart;
            TextBox_UserName.SetCurrentValue(TextBox.TextProperty, StringHelper.RemoveNotAllowedCharactersFromUserName(TextBox_UserName.Text));
            TextBox_UserName.SelectionStart = caretIndex;
        }

        /// <summary>
        /// Nothing happens when the hosting window closes; an unfinished edit is neither saved nor
        /// asked about.
        /// </summary>
        public void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
