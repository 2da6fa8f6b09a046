using System;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Jalredex.MPJ6Controller.Gui.Controls.TimeControls
{
    /// <summary>
    /// Countdown shown as minutes:seconds. Set loads the time, IsRunning starts and stops the
    /// countdown, and TimeOverEvent is raised once when the time reaches zero.
    /// </summary>
    public class Timer : UserControl
    {
        private readonly DispatcherTimer _timer;
        private readonly TextBlock _textBlock;
        private int _remainingSeconds;

        public event EventHandler TimeOverEvent;

        public bool IsRunning
        {
            get { return _timer.IsEnabled; }
            set
            {
                if (value && _remainingSeconds > 0)
                {
                    _timer.Start();
                }
                else
                {
                    _timer.Stop();
                }
            }
        }

        public Timer()
        {
            _textBlock = new TextBlock() { FontSize = 24 };
            Content = _textBlock;

            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Tick += Timer_Tick;

            Set(0, 0);
        }

        public void Set(int minutes, int seconds)
        {
            _remainingSeconds = minutes * 60 + seconds;
            ShowTime();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            _remainingSeconds--;
            ShowTime();
            if (_remainingSeconds <= 0)
            {
                IsRunning = false;
                TimeOverEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ShowTime()
        {
            _textBlock.Text = string.Format("{0:00}:{1:00}", _remainingSeconds / 60, _remainingSeconds % 60);
        }
    }
}
