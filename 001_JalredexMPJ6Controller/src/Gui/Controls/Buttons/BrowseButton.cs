using System.Windows.Controls;

namespace Jalredex.MPJ6Controller.Gui.Controls.Buttons
{
    /// <summary>
    /// Button that opens a file selection dialog (the dialog is shown by the Click handler).
    /// </summary>
    public class BrowseButton : Button
    {
        public BrowseButton()
        {
            Content = "...";
        }
    }
}
