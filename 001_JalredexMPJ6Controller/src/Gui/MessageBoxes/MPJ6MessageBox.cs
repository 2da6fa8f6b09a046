/*
 * Shows a modal MPJ6MessageBoxWindow set up with the given message, caption, buttons and icon, and
 * returns the button result that window records.
 */
using System.Windows;

namespace Jalredex.MPJ6Controller.Gui.MessageBoxes
{
    public class MPJ6MessageBox
    {
        public static MessageBoxResult Show(string msg, string title = "",
            MPJ6MessageBoxButtons buttons = MPJ6MessageBoxButtons.OK,
            MPJ6MessageBoxIcon icon = MPJ6MessageBoxIcon.None)
        {
            var messageBox = new MPJ6MessageBoxWindow
            {
                Message = msg,
                Caption = title,
                Buttons = buttons,
                MessageIcon = icon,
            };

            var dialogResult = messageBox.ShowDialog();

            // ShowDialog returns a nullable bool, so both true and null pass this test. Only an
            // explicit false is turned into Cancel.
            return dialogResult != false
                ? messageBox.MessageBoxResult
                : MessageBoxResult.Cancel;
        }
    }
}
