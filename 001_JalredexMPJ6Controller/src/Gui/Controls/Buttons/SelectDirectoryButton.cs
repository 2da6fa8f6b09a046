using System.Windows.Controls;

namespace Jalredex.MPJ6Controller.Gui.Controls.Buttons
{
    /// <summary>
    /// Button that opens a folder selection dialog (the dialog is shown by the Click handler).
    /// </summary>
    public class SelectDirectoryButton : Button
    {
        public SelectDirectoryButton()
        {
            Content = "...";
        }
    }
}
