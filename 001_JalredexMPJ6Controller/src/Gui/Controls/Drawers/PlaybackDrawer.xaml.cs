/*
 * Fills the drawer with one simple player for each audio output device, except the device named by
 * CymaticUTrack24.OutputDeviceName. The players are added to a view model that becomes the
 * DataContext, so the XAML binds to its Players collection. Stop All stops every player in that
 * collection, and the close cross slides the drawer shut through DrawerBase.Close.
 */
using Jalredex.MPJ6Controller.Configuration.User;
using Jalredex.MPJ6Controller.Gui.Controls.AudioControls;
using Jalredex.MPJ6Controller.Hardware.AudioDevices;
using Jalredex.MPJ6Controller.Hardware.UsbDevices;
using Jalredex.MPJ6Controller.Localization;
using Jalredex.MPJ6Controller.MPJ6Application;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Jalredex.MPJ6Controller.Gui.Controls.Drawers {
    public partial class PlaybackDrawer : DrawerBase {
        PlaybackDrawerViewModel _viewModel;

        public PlaybackDrawer() {
            InitializeComponent();
            // The view model must exist before CreatePlayers runs, because each player is
            // registered through _viewModel.AddPlayer.
            _viewModel = new PlaybackDrawerViewModel();
            this.DataContext = _viewModel;
            CreatePlayers();
        }

        void CreatePlayers() {
            List<AudioDeviceInfo> audioOutputDevices = AudioDeviceEnumerator.GetAudioOutputDeviceList();
            // The excluded output device never gets a simple player.
            audioOutputDevices = AudioDeviceEnumerator.RemoveFromList(audioOutputDevices, CymaticUTrack24.OutputDeviceName);
            CreateDefaultPlayers(audioOutputDevices);
        }

        void CreateDefaultPlayers(List<AudioDeviceInfo> audioOutputDevices) {
            foreach (AudioDeviceInfo audioDeviceInfo in audioOutputDevices) {
                // The device's friendly name becomes the player's label. The device info tells the
                // player which output it plays to.
                SimplePlayerControl player = new SimplePlayerControl() {
                    PlayerName = audioDeviceInfo.FriendlyName,
                    DeviceInfo = audioDeviceInfo,
                };
                _viewModel.AddPlayer(player);
            }
        }

        #region GUI Actions
        private void StopAllButton_Click(object sender, RoutedEventArgs e) {
            foreach (SimplePlayerControl player in _viewModel.Players) {
                player.Stop();
            }
        }

        private void DrawerBase_LostFocus(object sender, RoutedEventArgs e) {
            MessageBox.Show("DrawerBase_LostFocus");
        }

        private void DrawerBase_PreviewMouseUp(object sender, MouseButtonEventArgs e) {
            MessageBox.Show("DrawerBase_PreviewMouseUp");
        }

        private void CloseCrossButton_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        #endregion GUI Actions
    }
}
