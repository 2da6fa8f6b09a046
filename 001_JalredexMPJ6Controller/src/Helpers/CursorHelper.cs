using System.Windows;
using System.Windows.Input;

namespace Jalredex.MPJ6Controller.Helpers
{
    /// <summary>
    /// Mouse cursor while a student is dragged onto a terminal.
    /// </summary>
    public static class CursorHelper
    {
        public static void GiveFeedback(GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = false;
            Mouse.SetCursor(e.Effects == DragDropEffects.None ? Cursors.No : Cursors.Hand);
        }

        public static void ResetCursor()
        {
            Mouse.SetCursor(Cursors.Arrow);
        }
    }
}
