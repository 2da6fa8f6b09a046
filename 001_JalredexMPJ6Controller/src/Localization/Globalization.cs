/*
 * Looks up localized UI strings from the application's resource set in one static culture, and
 * reads, writes and applies the user's chosen culture. SetCulture swaps the culture used by
 * GetString and also makes it the default for new threads. The culture choice is stored in the
 * application settings. GetLanguages builds the list of selectable languages: each entry is a
 * display name translated in the current culture, paired with its culture code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Text;
using Jalredex.MPJ6Controller.Gui.Windows;
using Jalredex.MPJ6Controller.Gui.MessageBoxes;
using Jalredex.MPJ6Controller.Properties;

namespace Jalredex.MPJ6Controller.Localization
{
    internal class Globalization
    {
        /// <summary>
        /// The resource base name is found in the assembly that holds MainWindow, so the
        /// Properties.Resources tables must be compiled into that assembly.
        /// </summary>
        public static ResourceManager resManager = new ResourceManager("Jalredex.MPJ6Controller.Properties.Resources", typeof(MainWindow).Assembly);
        /// <summary>
        /// Strings come out in Polish until SetCulture is called with another code.
        /// </summary>
        private static CultureInfo Culture = CultureInfo.CreateSpecificCulture("pl");

        //single _string_ OR as argument to _string.Format_
        public static string GetString(string str)
        {
            try
            {
                return resManager.GetString(str, Culture);
            }
            catch (MissingManifestResourceException)
            {
                // When no resource set exists for the culture or its fallbacks, a message box
                // names the missing key and the method returns an empty string. A key that is
                // absent from an existing resource set does not throw; ResourceManager then
                // returns null.
                MPJ6MessageBox.Show("String Not Found" + Environment.NewLine + "'" + str + "'", "", MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
            }

            return String.Empty;
        }

        public static void SetCulture(string cult)
        {
            // A null code leaves the current culture unchanged. Any other code goes to
            // CreateSpecificCulture, which turns a neutral code such as "en" into a specific
            // culture.
            if (cult == null)
            {
                return;
            }

            Culture = CultureInfo.CreateSpecificCulture(cult);
            // These defaults apply to threads started after this point, so each thread's own
            // culture follows the user's choice.
            CultureInfo.DefaultThreadCurrentCulture = Culture;
            CultureInfo.DefaultThreadCurrentUICulture = Culture;
        }

        public static string GetSystemLanguage()
        {
            // Keeps only the first two characters of the installed UI culture name, e.g. "en-US"
            // gives "en", which matches the codes returned by GetLanguages.
            return CultureInfo.InstalledUICulture.Name.Substring(0, 2);
        }

        public static string ReadCultureFromSettings()
        {
            return Settings.Default.AppUICulture;
        }

        public static void WriteCultureToSettings(string cult)
        {
            Settings.Default.AppUICulture = cult;
            // Save writes the value at once, so the choice persists even if the application exits
            // without saving settings elsewhere.
            Settings.Default.Save();
        }

        public static List<KeyValuePair<string, string>> GetLanguages()
        {
            // Display names are looked up each time this is called, so calling it after SetCulture
            // shows them in the new language.
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>(GetString("Language_Polish"), "pl"),
                new KeyValuePair<string, string>(GetString("Language_English"), "en"),
                new KeyValuePair<string, string>(GetString("Language_German"), "de"),
                new KeyValuePair<string, string>(GetString("Language_Slovenian"), "sl"),
                new KeyValuePair<string, string>(GetString("Language_Ukrainian"), "uk")
            };
        }
    }
}
