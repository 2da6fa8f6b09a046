/*
 * Maps each supported Theme value to the relative URI of its XAML resource dictionary, which
 * AppTheme.ChangeTheme loads. A Theme value without an entry here cannot be applied.
 */
using System;
using System.Collections.Generic;

namespace Jalredex.MPJ6Controller.Gui.Themes
{
    public static class ThemeUris
    {
        public static readonly Dictionary<Theme, Uri> Uris = new Dictionary<Theme, Uri>()
        {
            { Theme.Jalredex_Default, new Uri("Jalredex/MPJ6Controller/Gui/Themes/Jalredex/Default/MPJ6DefaultTheme.xaml", UriKind.Relative) },
            { Theme.OEM_Tordeza_Default, new Uri("Jalredex/MPJ6Controller/Gui/Themes/OEM/Tordeza/Default/MPJ6OemThemeTordeza.xaml", UriKind.Relative) }
        };
    }
}
