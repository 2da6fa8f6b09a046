/*
 * Observable list of AudioInput objects for data binding.
 */
using System.Collections.ObjectModel;

namespace Jalredex.MPJ6Controller.Hardware.MainUnit
{
    public class AudioInputCollection : ObservableCollection<AudioInput>
    {
    }
}
