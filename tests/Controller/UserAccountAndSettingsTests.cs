using System;
using System.Collections.Generic;
using System.IO;
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Configuration.User;
using Jalredex.MPJ6Controller.Data.Databases.UserAccounts;
using Jalredex.MPJ6Controller.FileSystem;
using Jalredex.MPJ6Controller.Helpers;
using Xunit;

namespace MPJ6Tests.Controller
{
    /// <summary>
    /// Log in, user accounts, user preferences and the settings file, each in a folder of its own.
    /// </summary>
    public class UserAccountAndSettingsTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "mpj6-i6-" + Guid.NewGuid().ToString("N"));

        public UserAccountAndSettingsTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string DatabaseFileName => Path.Combine(_folder, "useraccounts.mpj");

        private UserAccountDatabaseManager LoadDatabaseWith(UserAccount account)
        {
            var database = new UserAccountDatabase { UserAccounts = new UserAccountCollection { account } };
            MpjFileWriter.Write(DatabaseFileName, database);
            var manager = new UserAccountDatabaseManager(DatabaseFileName);
            manager.LoadDatabase();
            return manager;
        }

        [Fact]
        public void LogInFindsTheAccountInTheDatabase()
        {
            var manager = LoadDatabaseWith(new UserAccount(AccountType.Administrator, "anna", "secret1"));

            Assert.True(manager.VerifyUser("anna", "secret1"));
            Assert.Equal("anna", manager.LoggedUser.UserName);
            Assert.True(manager.LoggedUser.IsAdministrator);
            Assert.True(manager.LoggedUser.ID > int.MaxValue);
        }

        [Fact]
        public void LogInWithAWrongPasswordFails()
        {
            var manager = LoadDatabaseWith(new UserAccount(AccountType.Standard, "anna", "secret1"));

            Assert.False(manager.VerifyUser("anna", "secret2"));
            Assert.Same(UserAccount.Empty, manager.LoggedUser);
        }

        [Fact]
        public void LogInWithAnEmptyNameFails()
        {
            var manager = new UserAccountDatabaseManager(DatabaseFileName);
            manager.LoadDatabase();

            Assert.False(manager.VerifyUser(string.Empty, string.Empty));
            Assert.Same(UserAccount.Empty, manager.LoggedUser);
        }

        [Fact]
        public void AccountsAreEditedDeletedAndSaved()
        {
            var manager = new UserAccountDatabaseManager(DatabaseFileName);
            manager.LoadDatabase(); // no file yet: the default accounts are made and saved
            Assert.True(File.Exists(DatabaseFileName));

            UserAccount account = manager.UserAccounts[1];
            account.UserName = StringHelper.RemoveNotAllowedCharactersFromUserName("an na!");
            account.Password = "secret1";
            manager.SaveDatabase();

            var reloaded = new UserAccountDatabaseManager(DatabaseFileName);
            reloaded.LoadDatabase();
            Assert.True(reloaded.VerifyUser("anna", "secret1"));

            reloaded.DeleteUserAccountAt(1);
            reloaded.SaveDatabase();

            var afterDelete = new UserAccountDatabaseManager(DatabaseFileName);
            afterDelete.LoadDatabase();
            Assert.Single(afterDelete.UserAccounts);
            Assert.Null(afterDelete.FindAccountByUserName("anna"));
        }

        [Fact]
        public void PreferencesAreWrittenAndReadByUserId()
        {
            var account = new UserAccount(AccountType.Standard, "anna", "secret1");
            account.Preferences.Language = "de";
            account.Preferences.BackgroundType = BackgroundType.Image;

            UserPreferencesWriter.Write(account.Preferences, _folder);
            UserPreferences preferences = UserPreferencesReader.Read(account.ID, _folder);

            Assert.Equal(account.ID, preferences.UserID);
            Assert.Equal("de", preferences.Language);
            Assert.Equal(BackgroundType.Image, preferences.BackgroundType);
            Assert.Equal(DateTime.Now.Day, account.ID / 1000000000 % 100);
            Assert.DoesNotContain(" ", Path.GetFileName(UserPreferencesWriter.GetPreferencesFilePath(account.ID, _folder)));
        }

        [Fact]
        public void PreferencesOfAUserWithoutAFileAreNotFound()
        {
            Assert.Throws<FileNotFoundException>(() => UserPreferencesReader.Read(12345, _folder));
        }

        [Fact]
        public void SettingsAreWrittenAndReadUnmodified()
        {
            string fileName = Path.Combine(_folder, "settings.mpj");
            var settings = new Settings
            {
                IsWiFiEnabled = true,
                NetworkLocalIP = "127.0.0.1",
                AudioInputs = new List<AudioInputSettings> { new AudioInputSettings { Name = "Mic", IsEnabled = true, Volume = 20 } }
            };

            SettingsWriter.Write(settings, fileName);
            Assert.False(settings.IsModified);

            Settings read = SettingsReader.Read(fileName);
            Assert.False(read.IsModified);
            Assert.True(read.IsWiFiEnabled);
            Assert.Equal("127.0.0.1", read.NetworkLocalIP);
            Assert.Equal("Mic", read.AudioInputs[0].Name);
            Assert.Equal(20, read.AudioInputs[0].Volume);
        }
    }
}
