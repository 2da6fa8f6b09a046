using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Jalredex.MPJ6Controller.Gui.Controls.TextBoxes
{
    /// <summary>
    /// Text box that accepts digits only, typed or pasted.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public NumericTextBox()
        {
            DataObject.AddPastingHandler(this, OnPasting);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !IsDigitsOnly(e.Text);
            base.OnPreviewTextInput(e);
        }

        private void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            string text = e.DataObject.GetData(typeof(string)) as string;
            if (text == null || !IsDigitsOnly(text))
            {
                e.CancelCommand();
            }
        }

        private static bool IsDigitsOnly(string text)
        {
            foreach (char c in text)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return true;
        }
    }
}
