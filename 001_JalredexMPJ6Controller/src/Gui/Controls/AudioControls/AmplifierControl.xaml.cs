/*
 * Turns the amplifier panel's clicks, slider moves and input selection into parameterless events
 * for the owner. Every handler first checks that the sending control's DataContext is an Amplifier
 * and raises nothing otherwise. The events carry no values, so subscribers read the new state from
 * the Amplifier itself. Three handlers change that Amplifier before raising: a volume move unmutes
 * it, an input change sets its Volume to 12, and a positive mixing volume clears IsMixingInactive.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using NortaTra.DeviceCommands;

namespace Jalredex.MPJ6Controller.Gui.Controls.AudioControls
{
    /// <summary>
    /// Interaction logic for AmplifierControl.xaml
    /// </summary>
    public partial class AmplifierControl : UserControl
    {
        #region Delegates
        /// <summary>
        /// All events here take no arguments; a subscriber learns what changed only from which
        /// event fired.
        /// </summary>
        public delegate void PowerToggleButtonClickedDelegate();
        public event PowerToggleButtonClickedDelegate PowerToggleButtonClicked;

        public delegate void MuteToggleButtonClickedDelegate();
        public event MuteToggleButtonClickedDelegate MuteToggleButtonClicked;

        public delegate void VolumeChangedDelegate();
        public event VolumeChangedDelegate VolumeChanged;

        public delegate void AudioInputChangedDelegate();
        public event AudioInputChangedDelegate AudioInputChanged;

        public delegate void BassChangedDelegate();
        public event BassChangedDelegate BassChanged;

        public delegate void MiddleChangedDelegate();
        public event MiddleChangedDelegate MiddleChanged;

        public delegate void TrebleChangedDelegate();
        public event TrebleChangedDelegate TrebleChanged;

        public delegate void MixingVolumeChangedDelegate();
        public event MixingVolumeChangedDelegate MixingVolumeChanged;

        public delegate void MixingInactiveToggleButtonClickedDelegate();
        public event MixingInactiveToggleButtonClickedDelegate MixingInactiveToggleButtonClicked;
        #endregion

        public AmplifierControl()
        {
            InitializeComponent();
        }

        #region Events
        private void AmplifierPowerButtonClick(object sender, RoutedEventArgs e)
        {
            // The DataContext test is also false for a null DataContext, as before the panel is
            // bound, so no event fires then.
            if ((sender as ToggleButton).DataContext is Amplifier)
            {
                PowerToggleButtonClicked?.Invoke();
            }
        }

        private void toggleButton_AmplifierMute_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as ToggleButton).DataContext is Amplifier)
            {
                MuteToggleButtonClicked?.Invoke();
            }
        }

        private void slider_AmplifierVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ((sender as Slider).DataContext is Amplifier amplifier)
            {
                // Unmutes before raising, so VolumeChanged subscribers already see IsMuted false;
                // any slider move, even to zero, unmutes. The value is taken over before the
                // binding passes it on, so subscribers read the new volume.
                amplifier.Volume = (int)e.NewValue;
                amplifier.IsMuted = false;
                VolumeChanged?.Invoke();
            }
        }

        private void comboBox_AmplifierAudioInput_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as ComboBox).DataContext is Amplifier amplifier)
            {
                object selected = (sender as ComboBox).SelectedValue;
                // Only an ENUM_AUDIO_INPUTS value counts; a null or other SelectedValue, as when
                // the selection is cleared, raises nothing.
                if (selected is ENUM_AUDIO_INPUTS)
                {
                    // Volume is reset to 12 on every input switch, before AudioInputChanged fires.
                    amplifier.Volume = AmplifierVolume.VOLUME_DEFAULT;
                    AudioInputChanged?.Invoke();
                }
            }
        }

        private void slider_AmplifierBass_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Bass, middle and treble only forward the change; they alter nothing on the
            // Amplifier.
            if ((sender as Slider).DataContext is Amplifier)
            {
                BassChanged?.Invoke();
            }
        }

        private void slider_AmplifierMiddle_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ((sender as Slider).DataContext is Amplifier)
            {
                MiddleChanged?.Invoke();
            }
        }

        private void slider_AmplifierTreble_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ((sender as Slider).DataContext is Amplifier)
            {
                TrebleChanged?.Invoke();
            }
        }

        private void slider_MixingVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ((sender as Slider).DataContext is Amplifier amplifier)
            {
                // At 0 IsMixingInactive is left as it was, while 5 sets it to false.
                amplifier.MixingVolume = (int)e.NewValue;
                if (amplifier.MixingVolume > 0) amplifier.IsMixingInactive = false;
                MixingVolumeChanged?.Invoke();
            }
        }

        private void toggleButton_MixingInactive_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as ToggleButton).DataContext is Amplifier)
            {
                MixingInactiveToggleButtonClicked?.Invoke();
            }
        }
        #endregion
    }
}
