/*
 * Slides the control in from and out to the left by animating its left margin. Open goes from
 * minus the control's current width, which puts it fully off the left edge, to
 * LeftMarginAnimationOffset. Close plays the same motion in reverse. IsOpen makes a repeated Open
 * or Close do nothing, and OpenClose picks whichever one applies.
 */
using Jalredex.MPJ6Controller.Localization;
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace Jalredex.MPJ6Controller.Gui.Controls.Drawers {
    public class DrawerBase : UserControl {
        public bool IsOpen { get; set; }
        public double LeftMarginAnimationOffset { get; set; }

        /// <summary>
        /// Open and Close share this one animation and set its From and To before each start. It
        /// runs for 300 ms and slows down over the last 90% of that time.
        /// </summary>
        private readonly ThicknessAnimation thicknessOpenCloseAnimation = new ThicknessAnimation() {
            Duration = new Duration(TimeSpan.FromMilliseconds(300)),
            DecelerationRatio = 0.9
        };

        public DrawerBase() {
            
        }

        public void Open() {
            if (!IsOpen) {
                IsOpen = true;
                // For example, a drawer 250 wide with an offset of 10 animates its left margin
                // from -250 to 10.
                thicknessOpenCloseAnimation.From = new Thickness(-this.ActualWidth, 0, 0, 0);
                thicknessOpenCloseAnimation.To = new Thickness(this.LeftMarginAnimationOffset, 0, 0, 0);
                this.BeginAnimation(FrameworkElement.MarginProperty, thicknessOpenCloseAnimation);
            }
        }

        public void Close() {
            if (IsOpen) {
                IsOpen = false;
                thicknessOpenCloseAnimation.From = new Thickness(LeftMarginAnimationOffset, 0, 0, 0);
                thicknessOpenCloseAnimation.To = new Thickness(-this.ActualWidth, 0, 0, 0);
                this.BeginAnimation(FrameworkElement.MarginProperty, thicknessOpenCloseAnimation);
            }
        }

        public void MoveDrawer() {
        }

        public void OpenClose() {
            if (IsOpen) {
                Close();
            }
            else {
                Open();
            }
        }
    }
}
