using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Jalredex.MPJ6Controller.Gui.Controls.AudioControls;

namespace Jalredex.MPJ6Controller.Gui.Controls.Drawers
{
    /// <summary>
    /// The players the playback drawer shows, one per audio output device.
    /// </summary>
    class PlaybackDrawerViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<SimplePlayerControl> Players { get; } = new ObservableCollection<SimplePlayerControl>();

        public void AddPlayer(SimplePlayerControl player)
        {
            Players.Add(player);
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
