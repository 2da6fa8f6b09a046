/*
 * Lets the user set and restart a countdown, either from the popup's preset minute buttons or from
 * typed minutes and seconds, and plays a sound and shows a message when time is over. Each setter
 * clears timerek's IsRunning, calls Set with minutes and seconds, sets IsRunning again, then
 * closes the popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Jalredex.MPJ6Controller.Gui.Controls.TimeControls
{
    /// <summary>
    /// Interaction logic for TimerView.xaml
    /// </summary>
    public partial class TimerView : UserControl
    {
        public TimerView()
        {
            InitializeComponent();
        }

        private void BtnSet_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = true;
            TextBoxMinutes.Focus();
        }

        private void BtnSetMinutes_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            if (button != null)
            {
                // The button's own caption is the minute count, so the "15" button gives Set(15,
                // 0).
                int minuty = Int32.Parse(button.Content.ToString());
                timerek.IsRunning = false;
                timerek.Set(minuty, 0);
                timerek.IsRunning = true;
            }
            // Runs even when the sender is not a Button, so the popup always closes here.
            popup.IsOpen = false;
        }

        private void BtnSetMinutesSeconds_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int minuty = Int32.Parse(TextBoxMinutes.Text);
                int sekundy = Int32.Parse(TextBoxSeconds.Text);

                timerek.IsRunning = false;
                timerek.Set(minuty, sekundy);
                timerek.IsRunning = true;
                // Reached only after both numbers parse, so on bad input the popup stays open for
                // another try.
                popup.IsOpen = false;
            }
            catch (Exception ex)
            {
                // Parse errors show a message and put the boxes back to 45:00; any other exception
                // is rethrown unchanged by the bare throw.
                if (ex is FormatException || ex is OverflowException || ex is ArgumentNullException)
                {
                    MessageBox.Show("Niewłaściwa liczba");
                    TextBoxMinutes.Text = "45";
                    TextBoxSeconds.Text = "00";
                }
                else
                {
                    throw;
                }
            }
        }

        private void timerek_TimeOverEvent(object sender, EventArgs e)
        {
            // The system sound plays first, before the message box is shown.
            System.Media.SystemSounds.Asterisk.Play();
            Jalredex.MPJ6Controller.Gui.MessageBoxes.MPJ6MessageBox.Show(
                "Czas minął", "Timer", Gui.MessageBoxes.MPJ6MessageBoxButtons.OK,
                Gui.MessageBoxes.MPJ6MessageBoxIcon.None);
        }
    }
}
