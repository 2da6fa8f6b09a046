/*
 * Binding converter that hides an element when the bound audio input code is AUDIO_INPUT_NONE and
 * shows it for every other code.
 */
using System;
using System.Windows.Data;
using System.Windows;
using NortaTra.DeviceCommands;

namespace Jalredex.MPJ6Controller.Helpers.Converters
{
    public class AudioInputCodeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            // Unboxing assumes value is an ENUM_AUDIO_INPUTS. A null or other type throws here
            // rather than returning a visibility.
            var audioInputCode = (ENUM_AUDIO_INPUTS)value;
            switch (audioInputCode)
            {
                case ENUM_AUDIO_INPUTS.AUDIO_INPUT_NONE:
                    // Hidden keeps the element's layout space, unlike Collapsed.
                    return Visibility.Hidden;
                default:
                    return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported; converting back always throws.
            throw new NotSupportedException();
        }
    }
}
