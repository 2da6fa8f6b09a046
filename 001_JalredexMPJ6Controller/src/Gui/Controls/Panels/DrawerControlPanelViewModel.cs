/*
 * Exposes the visibility of the playback, recording and test buttons of a drawer for binding. All
 * three start collapsed and appear only when a caller sets them to Visible; each real change
 * raises PropertyChanged.
 */
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using NortaTra;
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Jalredex.MPJ6Controller.Gui.Controls.Panels
{
    class DrawerControlPanelViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Collapsed rather than Hidden, so a hidden button takes no layout space.
        /// </summary>
        private Visibility _playbackButtonVisibility = Visibility.Collapsed;
        public Visibility PlaybackButtonVisibility
        {
            get { return _playbackButtonVisibility; }
            set { SetProperty(ref _playbackButtonVisibility, value); }
        }

        private Visibility _recordingButtonVisibility = Visibility.Collapsed;
        public Visibility RecordingButtonVisibility
        {
            get { return _recordingButtonVisibility; }
            set { SetProperty(ref _recordingButtonVisibility, value); }
        }

        private Visibility _testButtonVisibility = Visibility.Collapsed;
        public Visibility TestButtonVisibility
        {
            get { return _testButtonVisibility; }
            set { SetProperty(ref _testButtonVisibility, value); }
        }

        #region INotifyPropertyChanged implementation
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Returns whether the value changed. Setting PlaybackButtonVisibility to Visible while it
        /// is Collapsed stores the value, raises the event and returns true. Setting Visible again
        /// returns false and raises nothing.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Object.Equals(storage, value)) 
                return false;

            storage = value;
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            return true;
        }
        #endregion
    }
}
