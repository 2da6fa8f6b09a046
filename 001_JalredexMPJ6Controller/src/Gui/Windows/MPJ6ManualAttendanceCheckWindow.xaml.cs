/*
 * Lets the user edit student attendance on detached copies and apply it to the shared terminal
 * collection only on confirmation. The constructor builds a parallel collection in which each
 * student is a new Student object carrying first name, last name and presence, paired with the
 * same terminal object. The view binds to that copy through the window, which is its own
 * DataContext. OK writes each copy's presence back to the matching real terminal by number and
 * closes with a true dialog result, while Cancel closes with false and leaves the real students
 * untouched.
 */
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using System.Linq;
using System.Windows;


namespace Jalredex.MPJ6Controller.Gui.Windows {
  /// <summary>
  /// Interaction logic for MPJ6ManualAttendanceCheckWindow.xaml
  /// </summary>
  public partial class ManualAttendanceCheckWindow: Window {
    // FIELDS
    private GuiStudentTerminalCollection _temporaryStudentTerminals;
    private GuiStudentTerminalCollection _allStudentTerminals;

    // PROPERTIES
    public GuiStudentTerminalCollection TemporaryStudentTerminals { 
      get { return this._temporaryStudentTerminals; } 
    }
    public GuiStudentTerminalCollection AllStudentTerminals { 
      get { return this._allStudentTerminals; } 
    }

    // CONSTRUCTORS
    public ManualAttendanceCheckWindow(GuiStudentTerminalCollection allStudentTerminals) {
      this.InitializeComponent();

      this._allStudentTerminals = allStudentTerminals;
      this.CreateTemporaryStudentTerminals(allStudentTerminals);
    }

    // METHODS
    private void CreateTemporaryStudentTerminals(GuiStudentTerminalCollection allStudentTerminals) {
      // create copies of all students
      this._temporaryStudentTerminals = new GuiStudentTerminalCollection();
      // Only these three student fields are copied; any other student data is not carried into the
      // copy.
      foreach (var studentTerminal in allStudentTerminals) {
        var realStudent = studentTerminal.Student;
        var tempStudent = new Data.Databases.ClassGroups.Student {
          FirstName = realStudent.FirstName,
          LastName = realStudent.LastName,
          IsPresent = realStudent.IsPresent
        };
        var tempStudentTerminal = new GuiStudentTerminal(studentTerminal.Terminal, tempStudent);
        this._temporaryStudentTerminals.Add(tempStudentTerminal);
      }
    }
    private void Window_Loaded(object sender, RoutedEventArgs e) {
      this.DataContext = this;
    }

    private void BtnOK_Click(object sender, RoutedEventArgs e) {
      this.CopyAttendanceFromTemporaryStudentTerminals();
      this.DialogResult = true;
      this.Close();
    }

    private void CopyAttendanceFromTemporaryStudentTerminals() {
      foreach (var tempStudentTerminal in TemporaryStudentTerminals) {
        // Matching is by Number rather than by position, so the two collections need not share the
        // same order.
        var realStudentTerminal = this._allStudentTerminals.Where(x => x.Number == tempStudentTerminal.Number).FirstOrDefault();
        realStudentTerminal.Student.IsPresent = tempStudentTerminal.Student.IsPresent;
      }
    }

    private void BtnCancel_Click(object sender, RoutedEventArgs e) {
      this.DialogResult = false;
      this.Close();
    }

    private void ButtonSelectAll_Click(object sender, RoutedEventArgs e) {
      // This acts on the copies only, so Cancel also discards it.
      TemporaryStudentTerminals.ToggleStudentIsPresentInAllTerminals();
    }
  }
}
