/*
 * Swaps the application's resources for the XAML dictionary that ThemeUris maps to the chosen
 * theme. A theme missing from that map makes the indexer throw KeyNotFoundException.
 */
using System.Windows;

namespace Jalredex.MPJ6Controller.Gui.Themes
{
    public class AppTheme
    {
        public static void ChangeTheme(Theme theme)
        {
            var uri = ThemeUris.Uris[theme];
            ResourceDictionary themeDict = new ResourceDictionary { Source = uri };

            // Clearing the direct resources and the merged dictionaries first leaves only the new
            // theme's resources in place, with none left over from the previous theme.
            Application.Current.Resources.Clear();
            Application.Current.Resources.MergedDictionaries.Clear();
            Application.Current.Resources.MergedDictionaries.Add(themeDict);
        }
    }
}
