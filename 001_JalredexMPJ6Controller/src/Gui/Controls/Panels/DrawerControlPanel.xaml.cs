/*
 * Implements a narrow side panel that widens between 60 and 200 when clicked or touched, reports
 * which of its buttons was pressed through ButtonClicked, and keeps a list of drawers that slide
 * out beside it. Width changes run as 300 ms storyboards. When a drawer is open, its left margin
 * is animated in the same storyboard so it stays against the panel's right edge. The constructor
 * shows the playback and recording buttons only when audio output or input devices are found.
 * Drawers must be registered with AddDrawer before OpenCloseDrawer can toggle them.
 */
using Jalredex.MPJ6Controller.Gui.Controls.Drawers;
using Jalredex.MPJ6Controller.Hardware.AudioDevices;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Jalredex.MPJ6Controller.Gui.Controls.Panels
{
    public partial class DrawerControlPanel : UserControl
    {
        /// <summary>
        /// Identifies each panel button in ButtonClicked; the panel only reports the value and
        /// leaves the reaction to subscribers.
        /// </summary>
        public enum DrawerControlPanelButtons
        {
            Hamburger, AmplifierDrawer, TerminalArrangementDrawer, RunApplicationDrawer, PlaybackDrawer,
            RecordingDrawer, ClassGroupEditSelect, TerminalVolume, Settings, Help, Test, Back
        }

        public delegate void ButtonClickedDelegate(DrawerControlPanelButtons button);

        public event ButtonClickedDelegate ButtonClicked;

        /// <summary>
        /// Collapsed and expanded widths, also used as the open drawer's left margin so the drawer
        /// begins exactly where the panel ends.
        /// </summary>
        private const double PANEL_WIDTH = 60;
        private const double EXPANDED_PANEL_WIDTH = 200;

        /// <summary>
        /// Drawers registered by AddDrawer; OpenCloseDrawer toggles or closes only drawers in this
        /// list.
        /// </summary>
        private List<DrawerBase> _drawers = new List<DrawerBase>();
        /// <summary>
        /// Last drawer toggled by OpenCloseDrawer; that toggle may have closed it, so Open and
        /// Close check its IsOpen before moving it.
        /// </summary>
        private DrawerBase _openedDrawer;
        private DrawerControlPanelViewModel _viewModel;

        /// <summary>
        /// Shared animation objects whose From, To and target are set again on every Open or Close,
        /// so each use must configure them first. DecelerationRatio 0.9 slows the motion over the
        /// last 90% of the 300 ms.
        /// </summary>
        DoubleAnimation widthOpenCloseAnimation = new DoubleAnimation()
        {
            Duration = new Duration(System.TimeSpan.FromMilliseconds(300)),
            DecelerationRatio = 0.9
        };

        ThicknessAnimation drawerLeftMarginAnimation = new ThicknessAnimation()
        {
            Duration = new Duration(System.TimeSpan.FromMilliseconds(300)),
            DecelerationRatio = 0.9
        };

        public DrawerControlPanel()
        {
            InitializeComponent();
            // The view model becomes the DataContext before the device checks run, so the
            // visibility values they set are on the bound object.
            _viewModel = new DrawerControlPanelViewModel();
            DataContext = _viewModel;

            // The two buttons are only ever made visible here and the check runs once, so devices
            // that appear later are not picked up by this control.
            ShowPlaybackButtonIfPlayersDetected();
            ShowRecordingButtonIfRecordersDetected();
        }

        private void ShowPlaybackButtonIfPlayersDetected()
        {
            if (AudioDeviceEnumerator.GetAudioOutputDeviceCount() > 0)
                _viewModel.PlaybackButtonVisibility = Visibility.Visible;
        }

        private void ShowRecordingButtonIfRecordersDetected()
        {
            if (AudioDeviceEnumerator.GetAudioInputDeviceCount() > 0)
                _viewModel.RecordingButtonVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Open and Close set this before starting their animation, so during an animation it
        /// already holds the target state.
        /// </summary>
        public bool IsOpen { get; set; } = false;

        public void AddDrawer(DrawerBase drawer)
        {
            _drawers.Add(drawer);
        }

        /// <summary>
        /// Matches with Equals: the matching drawer gets an offset equal to the current panel width
        /// (200 if expanded, 60 if not), is toggled and is remembered, and every other registered
        /// drawer is closed. A drawer that was never registered leaves all drawers closed and
        /// _openedDrawer unchanged.
        /// </summary>
        public void OpenCloseDrawer(DrawerBase drawer)
        {
            foreach (var item in _drawers)
            {
                if (item.Equals(drawer))
                {
                    item.LeftMarginAnimationOffset = IsOpen ? EXPANDED_PANEL_WIDTH : PANEL_WIDTH;
                    item.OpenClose();
                    _openedDrawer = drawer;
                }
                else item.Close();
            }
        }

        void SendButtonClickedEvent(DrawerControlPanelButtons button)
        {
            ButtonClicked?.Invoke(button);
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OpenCloseX();
        }

        private void UserControl_TouchDown(object sender, TouchEventArgs e)
        {
            OpenCloseX();
        }

        /// <summary>
        /// Called by the mouse and touch handlers; toggles between the two widths based on IsOpen.
        /// </summary>
        public void OpenCloseX()
        {
            if (IsOpen) Close();
            else Open();
        }

        /// <summary>
        /// Animates Width from 60 to 200 and, if a drawer is open, its left margin from 60 to 200
        /// in the same storyboard, so both start and finish together. Does nothing if the panel is
        /// already expanded.
        /// </summary>
        void Open()
        {
            if (!IsOpen)
            {
                IsOpen = true;
                widthOpenCloseAnimation.From = PANEL_WIDTH;
                widthOpenCloseAnimation.To = EXPANDED_PANEL_WIDTH;
                Storyboard openStoryboard = new Storyboard();
                Storyboard.SetTarget(widthOpenCloseAnimation, this);
                Storyboard.SetTargetProperty(widthOpenCloseAnimation, new PropertyPath("Width"));
                openStoryboard.Children.Add(widthOpenCloseAnimation);

                if (_openedDrawer != null && _openedDrawer.IsOpen)
                {
                    // Updating the offset lets the drawer's own later open or close animation use
                    // the expanded width.
                    _openedDrawer.LeftMarginAnimationOffset = EXPANDED_PANEL_WIDTH;

                    drawerLeftMarginAnimation.From = new Thickness(PANEL_WIDTH, 0, 0, 0);
                    drawerLeftMarginAnimation.To = new Thickness(EXPANDED_PANEL_WIDTH, 0, 0, 0);
                    Storyboard.SetTarget(drawerLeftMarginAnimation, _openedDrawer);
                    Storyboard.SetTargetProperty(drawerLeftMarginAnimation, new PropertyPath("Margin"));
                    openStoryboard.Children.Add(drawerLeftMarginAnimation);
                }

                openStoryboard.Begin();
            }
        }

        /// <summary>
        /// Mirror of Open: Width goes from 200 to 60 and an open drawer's left margin goes back to
        /// 60. Does nothing if the panel is already collapsed.
        /// </summary>
        void Close()
        {
            if (IsOpen)
            {
                IsOpen = false;
                widthOpenCloseAnimation.From = EXPANDED_PANEL_WIDTH;
                widthOpenCloseAnimation.To = PANEL_WIDTH;
                Storyboard closeStoryboard = new Storyboard();
                Storyboard.SetTarget(widthOpenCloseAnimation, this);
                Storyboard.SetTargetProperty(widthOpenCloseAnimation, new PropertyPath("Width"));
                closeStoryboard.Children.Add(widthOpenCloseAnimation);

                if (_openedDrawer != null && _openedDrawer.IsOpen)
                {
                    _openedDrawer.LeftMarginAnimationOffset = PANEL_WIDTH;

                    drawerLeftMarginAnimation.From = new Thickness(EXPANDED_PANEL_WIDTH, 0, 0, 0);
                    drawerLeftMarginAnimation.To = new Thickness(PANEL_WIDTH, 0, 0, 0);
                    Storyboard.SetTarget(drawerLeftMarginAnimation, _openedDrawer);
                    Storyboard.SetTargetProperty(drawerLeftMarginAnimation, new PropertyPath("Margin"));
                    closeStoryboard.Children.Add(drawerLeftMarginAnimation);
                    if (!_openedDrawer.IsOpen) _openedDrawer = null;
                }

                closeStoryboard.Begin();
            }
        }

        /// <summary>
        /// Each button handler only forwards its enum value and does not change the panel or the
        /// drawers itself.
        /// </summary>
        private void HamburgerButton_Click(object sender, RoutedEventArgs e)
        {
            SendButtonClickedEvent(DrawerControlPanelButtons.Hamburger);
        }

        private void AmplifierDrawerButton_Click(object sender, RoutedEventArgs e)
        {
            SendButtonClickedEvent(DrawerControlPanelButtons.AmplifierDrawer);
        }

        private void TerminalArrangementDrawerButton_Click(object sender, RoutedEventArgs e)
        {
            SendButtonClickedEvent(DrawerControlPanelButtons.TerminalArrangementDrawer);
        }

        private void RunApplicationDrawerButton_Click(object sender, RoutedEventArgs e)
        {
            SendButtonClickedEvent(DrawerControlPanelButtons.RunApplicationDrawer);
        }

        private void PlaybackDrawerButton_Click(object sender, RoutedEventArgs e)
        {
            SendButtonClickedEvent(DrawerControlPanelButtons.PlaybackDrawer);
        }

        private void RecordingDrawerButton_Click(object sender, RoutedEventArgs e)
        {
            SendButtonClickedEvent(DrawerControlPanelButtons.RecordingDrawer);
        }

        private void ClassGroupEditSelectButton_Click(object sender, RoutedEventArgs e)
        {
            SendButtonClickedEvent(DrawerControlPanelButtons.ClassGroupEditSelect);
        }

        private void TerminalVolumeButton_Click(object sender, RoutedEventArgs e)
        {
            SendButtonClickedEvent(DrawerControlPanelButtons.TerminalVolume);
        }

        private void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            SendButtonClickedEvent(DrawerControlPanelButtons.Settings);
        }

        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            SendButtonClickedEvent(DrawerControlPanelButtons.Help);
        }

        private void TestButton_Click(object sender, RoutedEventArgs e)
        {
            SendButtonClickedEvent(DrawerControlPanelButtons.Test);
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            SendButtonClickedEvent(DrawerControlPanelButtons.Back);
        }
    }
}
