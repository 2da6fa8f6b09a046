/*
 * Holds one recording channel's position, display name, file name and flags for binding in the
 * GUI. Only Selected raises PropertyChanged; the other properties are plain auto-properties, so
 * changes to them after binding are not reported.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Jalredex.MPJ6Controller.Gui.Controls.AudioControls
{
    /// <summary>
    /// Klasa obsługi kanału nagrywającego w Multitrack Recorder
    /// </summary>
    public class MultitrackRecorderChannel : INotifyPropertyChanged
    {
        /// <summary>
        /// Numer seryjny kanału w kontrolce
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Nazwa kanału nagrania widoczna w Gui
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Nazwa kanału nagrania w systemie plików
        /// </summary>
        public string FileName { get; set; }

        public bool Enabled { get; set; }
        
        private bool _selected;

        /// <summary>
        /// Czy kanał jest wybrany
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Notifies on every assignment, even when the new value equals the old one.
                _selected = value;
                NotifyPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, here "Selected"; with no
        /// subscribers the call does nothing.
        /// </summary>
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
