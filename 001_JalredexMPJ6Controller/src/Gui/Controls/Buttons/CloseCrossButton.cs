using System.Windows.Controls;

namespace Jalredex.MPJ6Controller.Gui.Controls.Buttons
{
    /// <summary>
    /// Button with a cross that closes a drawer.
    /// </summary>
    public class CloseCrossButton : Button
    {
        public CloseCrossButton()
        {
            Content = "\u2715";
        }
    }
}
