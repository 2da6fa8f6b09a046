/*
 * Shows a splash window whose version text box displays the executing assembly's version number.
 */
using System.Reflection;
using System.Windows;


namespace Jalredex.MPJ6Controller.Gui.Windows {
  /// <summary>
  /// Interaction logic for SplashScreenWindow.xaml
  /// </summary>
  public partial class SplashScreenWindow: Window {
    public SplashScreenWindow() {
      this.InitializeComponent();
      this.textBox_Version.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }
  }
}
