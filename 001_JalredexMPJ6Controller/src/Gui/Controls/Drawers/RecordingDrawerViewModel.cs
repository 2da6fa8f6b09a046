using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Jalredex.MPJ6Controller.Gui.Controls.AudioControls;

namespace Jalredex.MPJ6Controller.Gui.Controls.Drawers
{
    /// <summary>
    /// The recorders the recording drawer shows and the folder they record into.
    /// </summary>
    class RecordingDrawerViewModel : INotifyPropertyChanged
    {
        private string _recordingFolder;
        private MultitrackRecorderControl _multitrackRecorder;

        public ObservableCollection<SimpleRecorderControl> Recorders { get; } = new ObservableCollection<SimpleRecorderControl>();

        public MultitrackRecorderControl MultitrackRecorder
        {
            get { return _multitrackRecorder; }
            private set
            {
                _multitrackRecorder = value;
                NotifyPropertyChanged("MultitrackRecorder");
            }
        }

        public string RecordingFolder
        {
            get { return _recordingFolder; }
            set
            {
                if (_recordingFolder != value)
                {
                    _recordingFolder = value;
                    NotifyPropertyChanged("RecordingFolder");
                }
            }
        }

        public void AddRecorder(SimpleRecorderControl recorder)
        {
            Recorders.Add(recorder);
        }

        public void AddMultitrackRecorder(MultitrackRecorderControl recorder)
        {
            MultitrackRecorder = recorder;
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
