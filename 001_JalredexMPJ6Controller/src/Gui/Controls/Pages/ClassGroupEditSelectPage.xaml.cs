/*
 * Lets the user edit the class groups held in a database file and assign each group's students to
 * the student terminals. The constructor loads the database and builds the view model from it.
 * Selecting a group fills the view model's terminal collection from that group's students, matched
 * by terminal number. Edits made on the terminals are copied back into the group before another
 * group is selected, before export, and before leaving the page or closing the window. Leaving or
 * closing asks whether a modified database should be saved, and cancelling that prompt stops it.
 * Students imported from a file appear in a side list and can be dragged onto terminals; single
 * students and whole groups can also be written to files.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Jalredex.MPJ6Controller.Configuration.User;
using Jalredex.MPJ6Controller.Data.Databases.ClassGroups;
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using Jalredex.MPJ6Controller.Gui.MessageBoxes;
using Jalredex.MPJ6Controller.Gui.Pages.Switchers;
using Jalredex.MPJ6Controller.Gui.ViewModels;
using Jalredex.MPJ6Controller.Gui.Windows;
using Jalredex.MPJ6Controller.Helpers;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Localization;
using Jalredex.MPJ6Controller.WPF;

namespace Jalredex.MPJ6Controller.Gui.Controls.Pages
{
    public partial class ClassGroupEditSelectPage : Page, IWindowClosing
    {
        #region Private fields

        /// <summary>
        /// Bound as the DataContext. It holds the selected group and terminal, the terminal and
        /// imported-student collections, and the visibility flags the handlers below switch.
        /// </summary>
        private ClassGroupEditSelectPageViewModel _viewModel;
        /// <summary>
        /// Terminal collection supplied by the caller. It is written only on Back, with the
        /// selected group's students, and is separate from the view model's own terminal
        /// collection.
        /// </summary>
        private readonly GuiStudentTerminalCollection _studentTerminals;
        /// <summary>
        /// Not readonly because SaveDatabaseIfModified replaces it with a fresh copy from file when
        /// the user declines to save.
        /// </summary>
        private ClassGroupDatabase _classGroupDatabase;
        /// <summary>
        /// SelectedClassID is read once in the constructor and written back, together with the
        /// whole preferences object, when the page is left through Back.
        /// </summary>
        private readonly UserPreferences _loggedUserPreferences;
        /// <summary>
        /// Position relative to the root (GetPosition(null)) where the press on an imported student
        /// started. Later moves are compared with it to decide whether a drag begins.
        /// </summary>
        private Point _dragStartPoint;
        /// <summary>
        /// Set by DragInit and cleared after DoDragDrop returns. Moves start a drag only while it
        /// is true.
        /// </summary>
        private bool _listStudentsItem_MouseLeftButtonDown_Or_TouchDown;
        /// <summary>
        /// Press position relative to listView_Students, recorded by DragInit together with
        /// _dragStartPoint.
        /// </summary>
        private Point _dragStartPointRelativeToClient;

        #endregion // Private fields

        public ClassGroupEditSelectPage(GuiStudentTerminalCollection studentTerminals, UserPreferences loggedUserPreferences)
        {
            _studentTerminals = studentTerminals;
            _loggedUserPreferences = loggedUserPreferences;
            // The order matters: the database must exist before the view model wraps it, and the
            // view model is set as DataContext before InitializeComponent, so bindings created
            // from XAML resolve against it. The saved selection is applied last, once the controls
            // exist.
            _classGroupDatabase = LoadDatabase();
            _viewModel = new ClassGroupEditSelectPageViewModel(_classGroupDatabase);
            DataContext = _viewModel;
            InitializeComponent();
            HideUnusedControls();
            // The stored ID is -1 when no group was selected on the last Back (see
            // SaveSelectedClassGroupIdInLoggedUserPreferences).
            _viewModel.SelectClassGroupById(loggedUserPreferences.SelectedClassID);
        }

        private void HideUnusedControls()
        {
            // With this button collapsed, the database is written through SaveDatabaseIfModified,
            // which is reached from Back and from window closing.
            Button_SaveDataBase.Visibility = Visibility.Collapsed;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the view model's terminals from the group selected in the constructor, once
            // the page is shown.
            AssignSelectedClassGroupStudentsToTerminals();
        }

        private void button_Back_Click(object sender, RoutedEventArgs e)
        {
            ClassGroup selectedClassGroup = _viewModel.SelectedClassGroup;
            // Copying first means the save prompt and the written file include edits still held
            // only on the terminals.
            CopyTempStudentsToClassGroupInDatabase(selectedClassGroup);
            // A false result means the user cancelled or the write failed. The page then stays
            // open, and the caller's terminals and the preferences are left untouched.
            if (!SaveDatabaseIfModified())
            {
                return;
            }
            // Only after saving succeeds are the caller's terminals filled from the selected
            // group; with no group selected they get blank students (see the two-argument
            // overload).
            AssignSelectedClassGroupStudentsToTerminals(selectedClassGroup, _studentTerminals);
            SaveSelectedClassGroupIdInLoggedUserPreferences(selectedClassGroup);
            PageSwitcher.SwitchBack();
        }

        #region Save selected classGroup ID in loggedUserPreferences

        private void SaveSelectedClassGroupIdInLoggedUserPreferences(ClassGroup selectedClassGroup)
        {
            // -1 stands for "no group selected"; otherwise the group's ID is stored and the
            // preferences are written to storage at once.
            _loggedUserPreferences.SelectedClassID = (selectedClassGroup == null) ? -1 : selectedClassGroup.ID;
            UserPreferencesWriter.Write(_loggedUserPreferences);
        }

        #endregion // Save selected classGroup ID in loggedUserPreferences

        #region DataBase

        /// <summary>
        /// Save the entire class database.
        /// </summary>
        private void button_SaveDataBase_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // SaveDatabase catches its own write errors, shows a message and returns false, so
                // the confirmation appears only after a successful write.
                if (SaveDatabase())
                {
                    MPJ6MessageBox.Show(Globalization.GetString("MsgChangesSaved"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK);
                }
            }
            catch (Exception)
            {
                MPJ6MessageBox.Show(Globalization.GetString("MsgErrDatabaseWrite"));
            }
        }
        #endregion // DataBase

        #region Add/Delete class group

        private void button_AddClassGroup_Click(object sender, RoutedEventArgs e)
        {
            AddNewClassGroup();
        }

        private void button_DeleteClassGroup_Click(object sender, RoutedEventArgs e)
        {
            // Deleting needs a selected group and a Yes answer. The prompt is the localized
            // question followed by the group's name.
            var classGroup = _viewModel.SelectedClassGroup;
            if (classGroup != null && MPJ6MessageBox.Show(Globalization.GetString("ConfirmDeletingClass") + classGroup.Name, Globalization.GetString("Confirm"),
                MPJ6MessageBoxButtons.YesNo) == MessageBoxResult.Yes)
            {
                DeleteClassGroup(classGroup);
            }
        }

        /// <summary>
        /// Adds new, empty class group to database.
        /// </summary>
        private void AddNewClassGroup()
        {
            // The new group is sized to the device's terminal count, so a fresh group has as many
            // students as the unit has terminals.
            var device = DeviceSingleton.Instance;

            var name = Globalization.GetString("NewClass");
            int numberOfStudents = device.NumberOfTerminals;
            var classGroup = _classGroupDatabase.CreateClassGroup(name, numberOfStudents);
            _classGroupDatabase.AddClassGroup(classGroup);

            // The new group becomes the selection unless the database reports no groups at all.
            if (_classGroupDatabase.ClassGroupsCount == 0)
            {
                _viewModel.SelectedClassGroup = null;
            }
            else
            {
                _viewModel.SelectedClassGroup = classGroup;
            }
        }

        /// <summary>
        /// Deletes given class group from database.
        /// </summary>
        public void DeleteClassGroup(ClassGroup classGroup)
        {
            // Removes the group from the in-memory database only. It reaches the file when the
            // user agrees to save on Back or closing.
            _classGroupDatabase.RemoveClassGroup(classGroup);
        }

        #endregion // Add/Delete class group

        #region Select class group

        /// <summary>
        /// Assign selected students to studentTerminals when class group selected from list.
        /// </summary>
        private void listView_ClassGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ClassGroup previousClassGroup = null;
            // RemovedItems holds the group that was selected before this change, and the terminals
            // still show its students. When the change did not remove exactly one item, nothing is
            // copied back.
            if (e.RemovedItems.Count == 1)
            {
                previousClassGroup = (e.RemovedItems[0] as ClassGroup);
            }
            // przenieś studenta z terminal'a do klasy z poprzedniego zaznaczenia w listview
            CopyTempStudentsToClassGroupInDatabase(previousClassGroup);

            // This must run after the copy-back. In the other order the terminals would first be
            // overwritten with the new group's students, and those would then be copied into the
            // previous group, losing its edits.
            AssignSelectedClassGroupStudentsToTerminals();

            if (_viewModel.SelectedClassGroup != null)
            {
                _viewModel.ClassGroupBorderVisibility = Visibility.Visible;
                _viewModel.DeleteClassGroupButtonVisibility = Visibility.Visible;
            }
            else
            {
                _viewModel.ClassGroupBorderVisibility = Visibility.Hidden;
                _viewModel.DeleteClassGroupButtonVisibility = Visibility.Hidden;
            }

            // Clears the terminal selection so the student detail panel does not keep showing a
            // terminal from the previous group.
            _viewModel.SelectedStudentTerminal = null;
        }

        /// <summary>
        /// Copy temporary studentTerminals to classGroup in Database
        /// </summary>
        /// <param name="previousClassGroup"></param>
        private void CopyTempStudentsToClassGroupInDatabase(ClassGroup previousClassGroup)
        {
            // For each student in the group, the first terminal with the same Number supplies the
            // field values. The group keeps its own Student objects, and only their fields are
            // overwritten. A student with no matching terminal is left unchanged: with terminals 1
            // and 2 and students at 1, 2 and 3, student 3 keeps its old data.
            if (_viewModel != null && _viewModel.StudentTerminals != null && previousClassGroup != null)
            {
                var studentTerminals = _viewModel.StudentTerminals;
                foreach (Student student in previousClassGroup.Students)
                {
                    foreach (GuiStudentTerminal item in studentTerminals)
                    {
                        if (item.Number == student.TerminalNumber)
                        {
                            student.FirstName = item.Student.FirstName;
                            student.LastName = item.Student.LastName;
                            student.TerminalNumber = item.Student.TerminalNumber;
                            student.Sex = item.Student.Sex;
                            student.IsPresent = item.Student.IsPresent;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deselect class group when its not a button.
        /// </summary>
        private void listView_ClassGroups_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press on the list clears the selection, which in turn runs the selection-changed
            // logic above with the previous group in RemovedItems.
            _viewModel.SelectedClassGroup = null;
        }

        #endregion // ClassGroup

        #region Import/export class group and students

        #region ClassGroup
        private void button_ImportClassGroup_Click(object sender, RoutedEventArgs e)
        {
            LoadClassGroup();
        }

        /// <summary>
        /// Removes students whose first and last names are empty.
        /// </summary>
        /// <param name="studentsIn">Students to check</param>
        /// <returns>List of students for whom at least one of the names is not empty.</returns>
        private StudentCollection RemoveEmptyNames(StudentCollection studentsIn)
        {
            // A student is kept when either name is not exactly empty, so ("", "") is dropped, but
            // (" ", "") is kept because whitespace counts as content here.
            var retVal = new StudentCollection();
            foreach (var student in studentsIn)
            {
                if (!student.FirstName.Equals(string.Empty) || !student.LastName.Equals(string.Empty))
                {
                    retVal.Add(student);
                }
            }
            return retVal;
        }

        private void button_ExportClassGroup_Click(object sender, RoutedEventArgs e)
        {
            // Copies the terminals into the group first, so the exported file contains the current
            // edits.
            CopyTempStudentsToClassGroupInDatabase(_viewModel.SelectedClassGroup);
            SaveClassGroup(_viewModel.SelectedClassGroup);
        }
        #endregion // ClassGroup

        #region Student

        private void SetGenderByNameButton_Click(object sender, RoutedEventArgs e)
        {
            // Uses the default culture for new threads, not the current thread's culture, to
            // decide whether gender guessing applies.
            var culture = CultureInfo.DefaultThreadCurrentCulture;

            // Works on TemporaryStudentTerminals. When StudentTerminals was filled from it (see
            // AssignSelectedClassGroupStudentsToTerminals), both are the same collection, so the
            // change shows on the terminals at once.
            var studentTerminals = _viewModel.TemporaryStudentTerminals;
            foreach (GuiStudentTerminal item in studentTerminals)
            {
                var student = item.Student;
                if (student != null)
                    student.Sex = NameToSex(student.FirstName, culture);
            }
            return;
        }

        /// <summary>
        /// Guesses are made only for the pl-PL culture; every other culture gives Unspecified. The
        /// checks run in order: male exceptions, then unisex names (left Unspecified), then the
        /// ending rule. For example "Kosma" gives Male through the exception list, "Sasha" stays
        /// Unspecified, "Anna" ends in "a" and gives Female, "Jan" gives Male, and an empty name
        /// stays Unspecified.
        /// </summary>
        private Sex NameToSex(string name, CultureInfo cult)
        {
            var retVal = Sex.Unspecified;
            if (cult.Name.Equals("pl-PL"))
            {
                if (IsTheMaleNameTheExceptionInPolish(name))
                {
                    retVal = Sex.Male;
                }
                else if (!IsUnisexName(name))
                {
                    if (!String.IsNullOrEmpty(name))
                    {
                        // EndsWith here is case-sensitive, so a name written as "ANNA" does not
                        // match "a" and falls to Male.
                        if (name.EndsWith("a"))
                        {
                            retVal = Sex.Female;
                        }
                        else
                        {
                            retVal = Sex.Male;
                        }
                    }
                }
            }

            return retVal;
        }

        private bool IsUnisexName(string name)
        {
            // The whole name must equal an entry after ToLower, so "Robin" matches but "Robinson"
            // does not.
            string[] UnisexNames =
            { 
                "alex",
                "andrea",
                "angel",
                "ariel",
                "billie",
                "cameron",
                "carol",
                "francis",
                "jackie",
                "jordan",
                "lee",
                "misha",
                "morgan",
                "nikita",
                "robin",
                "renee",
                "sasha",
                "sydney",
                "taylor",
                "yoshi"
            };
            name = name.ToLower();
            return UnisexNames.Contains(name);
        }

        private bool IsTheMaleNameTheExceptionInPolish(string name)
        {
            // Names that end in "a" yet are male. They are checked before the ending rule so that
            // rule does not mark them Female.
            string[] MaleExceptionNames =
            { 
                "barnaba",
                "bonawentura",
                "dyzma",
                "juda",
                "kosma",
            };
            name = name.ToLower();
            return MaleExceptionNames.Contains(name);
        }

        private void button_ImportStudent_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens without a selected terminal, or when LoadStudent returns null after
            // a cancelled dialog or a read error.
            if (_viewModel.SelectedStudentTerminal != null)
            {
                Student importedStudent = LoadStudent();
                if (importedStudent != null)
                {
                    Student.Copy(_viewModel.SelectedStudentTerminal.Student, importedStudent, true);
                }
            }
        }

        private void button_ExportStudent_Click(object sender, RoutedEventArgs e)
        {
            // SaveStudent itself refuses a student whose names are both empty, so this may open no
            // dialog.
            if (_viewModel.SelectedStudentTerminal != null)
            {
                SaveStudent(_viewModel.SelectedStudentTerminal.Student);
            }
        }

        #endregion // Student
        #endregion // Import/export class group and students

        private void textBox_SelectedClassGroupName_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void textBox_StudentFirstName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var textBox = sender as TextBox;
                if (textBox != null)
                {
                    // Pushes the typed text to the bound student right away, instead of waiting
                    // for the binding's own update trigger, before focus moves on. The last name's
                    // text is then selected, so typing replaces it.
                    textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    textBox_StudentLastName.Focus();
                    textBox_StudentLastName.SelectAll();
                }
            }
        }

        private void textBox_StudentLastName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var textBox = sender as TextBox;
                if (textBox != null)
                {
                    textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    // Moves to the next terminal and wraps around: with 6 terminals, index 5
                    // becomes 6 and wraps to 0, and with nothing selected (-1) the first terminal
                    // is chosen. Entering first name, Enter, last name, Enter therefore walks
                    // through the whole class.
                    var nextIndex = listView_Terminals.SelectedIndex;
                    nextIndex++;
                    if (nextIndex >= listView_Terminals.Items.Count)
                    {
                        nextIndex = 0;
                    }
                    listView_Terminals.SelectedIndex = nextIndex;
                    textBox_StudentFirstName.Focus();
                    textBox_StudentFirstName.SelectAll();
                }
            }
        }

        /// <summary>
        /// Assigns selected class group students to studentTerminals.
        /// </summary>
        private void AssignSelectedClassGroupStudentsToTerminals()
        {
            if (_viewModel != null)
            {
                // Without a selected group, the view model's terminal collection is set to null
                // rather than filled with blank students.
                if (_viewModel.SelectedClassGroup == null)
                {
                    _viewModel.StudentTerminals = null;
                    return;
                }
                // On first use the view model's terminal collection is taken from
                // TemporaryStudentTerminals, and later calls keep reusing that same collection.
                if (_viewModel.StudentTerminals == null)
                {
                    _viewModel.StudentTerminals = _viewModel.TemporaryStudentTerminals;
                }
                if (_viewModel.StudentTerminals.Count == 0)
                {
                    return;
                }
                AssignSelectedClassGroupStudentsToTerminals(_viewModel.SelectedClassGroup, _viewModel.StudentTerminals);
            }
        }

        /// <summary>
        /// Not takes studentTerminals from viewModel.
        /// </summary>
        /// <param name="classGroup"></param>
        /// <param name="studentTerminals"></param>
        private void AssignSelectedClassGroupStudentsToTerminals(ClassGroup classGroup, GuiStudentTerminalCollection studentTerminals)
        {
            // Serves both the view model's terminals and the caller's collection on Back. With no
            // group, each terminal gets a new blank Student that keeps only its IsPresent flag.
            // Otherwise each group student is matched to the terminal with the same Number and
            // placed there as a new Student built from it, so the terminal holds a different
            // object from the group's. Terminals without a matching student keep their current
            // Student.
            if (studentTerminals == null)
            {
                return;
            }
            if (classGroup == null)
            {
                foreach (var item in studentTerminals)
                {
                    var student = new Student()
                    {
                        IsPresent = item.Student.IsPresent
                    };
                    item.Student = student;
                }
            }
            else
            {
                foreach (Student item in classGroup.Students)
                {
                    foreach (GuiStudentTerminal terminal in studentTerminals)
                    {
                        if (terminal.Number == item.TerminalNumber)
                        {
                            terminal.Student = new Student(item);
                            break;
                        }
                    }
                }
            }
        }

        private void listView_Terminals_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShowHideStudentDataBorder();
        }

        private void ShowHideStudentDataBorder()
        {
            // Without a selected terminal the detail panel is collapsed. Otherwise the three radio
            // buttons are set from the student's Sex, so exactly one shows as checked.
            GuiStudentTerminal selectedStudentTerminal = _viewModel.SelectedStudentTerminal;
            if (selectedStudentTerminal == null)
            {
                _viewModel.StudentDataBorderVisibility = Visibility.Collapsed;
                return;
            }
            _viewModel.StudentDataBorderVisibility = Visibility.Visible;
            Student student = selectedStudentTerminal.Student;
            radioButton_StudentSexUnspecified.IsChecked = student.Sex == Sex.Unspecified;
            radioButton_StudentSexMale.IsChecked = student.Sex == Sex.Male;
            radioButton_StudentSexFemale.IsChecked = student.Sex == Sex.Female;
            // The export button is hidden when both names are null or whitespace, the same case
            // SaveStudent refuses.
            if (string.IsNullOrWhiteSpace(student.FirstName) && string.IsNullOrWhiteSpace(student.LastName))
            {
                _viewModel.ExportStudentButtonVisibility = Visibility.Hidden;
            }
            else
            {
                _viewModel.ExportStudentButtonVisibility = Visibility.Visible;
            }
        }

        private void listView_Students_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void radioButton_StudentSex_Checked(object sender, RoutedEventArgs e)
        {
            if (_viewModel.SelectedStudentTerminal != null)
            {
                // Each sex radio button carries its Sex value in Tag, so one handler serves all
                // three. The value goes into the selected terminal's Student.
                _viewModel.SelectedStudentTerminal.Student.Sex = (Sex)((RadioButton)sender).Tag;
            }
        }

        #region DragNDrop

        private void PART_TerminalsListViewItem_DragEnter(object sender, DragEventArgs e)
        {
            // The system sounds give audible feedback as a dragged student enters or leaves a
            // terminal item.
            SystemSounds.Asterisk.Play();
        }

        private void PART_TerminalsListViewItem_DragLeave(object sender, DragEventArgs e)
        {
            SystemSounds.Exclamation.Play();
        }

        private void PART_TerminalsListViewItem_DragOver(object sender, DragEventArgs e)
        {
        }

        private void PART_StudentsListViewItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Mouse and touch both go through DragInit and DragMoveTest, so the drag start logic
            // is shared.
            DragInit(sender, e.GetPosition(null), e.GetPosition(listView_Students));
        }

        private void PART_StudentsListViewItem_MouseMove(object sender, MouseEventArgs e)
        {
            DragMoveTest(sender, e.GetPosition(null), e.Source);
        }

        private void PART_StudentsListViewItem_TouchDown(object sender, TouchEventArgs e)
        {
            DragInit(sender, e.GetTouchPoint(null).Position, e.GetTouchPoint(listView_Students).Position);
        }

        private void PART_StudentsListViewItem_TouchMove(object sender, TouchEventArgs e)
        {
            DragMoveTest(sender, e.GetTouchPoint(null).Position, e.Source);
            // Marks the touch move as handled, so it does not route further after the drag test.
            e.Handled = true;
        }

        private void DragInit(object sender, Point point, Point clientRelativePosition)
        {
            _listStudentsItem_MouseLeftButtonDown_Or_TouchDown = true;
            _dragStartPoint = point;
            _dragStartPointRelativeToClient = clientRelativePosition;
        }

        private void DragMoveTest(object sender, Point point, object source)
        {
            if (!_listStudentsItem_MouseLeftButtonDown_Or_TouchDown)
            {
                return;
            }

            // A drag starts only when the movement exceeds the system minimum on either axis. For
            // example, with a minimum of 4 on both axes, a move of (3, 5) starts a drag because
            // the Y distance is over 4.
            var diff = _dragStartPoint - point;

            if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
            {
                var dependencyObject = sender as DependencyObject;
                // The handler sits on an element directly inside the ListViewItem, so its visual
                // parent is the item, and the item's DataContext is the imported Student being
                // dragged.
                var listboxItem = VisualTreeHelper.GetParent(dependencyObject) as ListViewItem;
                var student = listboxItem.DataContext as Student;
                var dragData = new DataObject(typeof(Student), student);

                // DoDragDrop blocks until the drop completes or is cancelled. The flag and cursor
                // are reset only afterwards, so a single press starts at most one drag.
                DragDrop.DoDragDrop(dependencyObject, dragData, DragDropEffects.Move);

                _listStudentsItem_MouseLeftButtonDown_Or_TouchDown = false;
                CursorHelper.ResetCursor();
            }
        }

        private void PART_StudentsListViewItem_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // CursorHelper supplies the cursor during the drag. Marking the event handled stops
            // the default cursor from replacing it.
            CursorHelper.GiveFeedback(e);
            e.Handled = true;
        }

        private void PART_TerminalsListViewItem_Drop(object sender, DragEventArgs e)
        {
            // data dragged student
            var containerStudent = e.Data.GetData(typeof(Student)) as Student;
            if (containerStudent == null)
            {
                return;
            }

            // terminal dropped on
            var listboxItem = VisualTreeHelper.GetParent(sender as DependencyObject) as ListViewItem;
            if (listboxItem == null)
            {
                return;
            }
            var containerStudentTerminal = listboxItem.DataContext as GuiStudentTerminal;
            if (containerStudentTerminal == null)
            {
                return;
            }
            // keep around old student
            if (_viewModel != null)
            {
                Student oldStudent = containerStudentTerminal.Student;

                // The terminal's current student must be found in StudentTerminals by Equals. If
                // it is not, FirstOrDefault gives null, IndexOf gives -1, and the drop is ignored.
                var studentTerminal = _viewModel.StudentTerminals.FirstOrDefault(t => t.Student.Equals(oldStudent));
                if (_viewModel.StudentTerminals.IndexOf(studentTerminal) > -1)
                {
                    // The dropped student takes the terminal's number, so dropping onto terminal 4
                    // sets its TerminalNumber to 4. It then replaces the previous student on that
                    // terminal. It is removed from the imported list so it cannot be placed twice.
                    containerStudent.TerminalNumber = oldStudent.TerminalNumber;
                    containerStudentTerminal.Student = containerStudent;
                    _viewModel.LoadedClassGroupStudents.Remove(containerStudent);
                }
            }
        }

        private void combobox_SortBy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SortStudentsList();
        }

        private void SortStudentsList()
        {
            if (_viewModel == null || _viewModel.LoadedClassGroupStudents == null)
            {
                return;
            }
            // Values not listed in the switch return early and leave the list as it is. Each
            // listed case builds a new collection from the sorted sequence rather than reordering
            // the existing one. OrderBy is stable, so students with equal keys keep their relative
            // order.
            var sortingType = (Sorting)combobox_SortBy.SelectedValue;
            IOrderedEnumerable<Student> sortedItems;
            switch (sortingType)
            {
                default:
                    return;

                case Sorting.ByNumberAscending:
                    sortedItems = _viewModel.LoadedClassGroupStudents.OrderBy(student => student.TerminalNumber);
                    break;
                case Sorting.ByNumberDescending:
                    sortedItems = _viewModel.LoadedClassGroupStudents.OrderByDescending(student => student.TerminalNumber);
                    break;
                case Sorting.ByLastNameAscending:
                    sortedItems = _viewModel.LoadedClassGroupStudents.OrderBy(student => student.LastName);
                    break;
                case Sorting.ByLastNameDescending:
                    sortedItems = _viewModel.LoadedClassGroupStudents.OrderByDescending(student => student.LastName);
                    break;
                case Sorting.ByFirstNameAscending:
                    sortedItems = _viewModel.LoadedClassGroupStudents.OrderBy(student => student.FirstName);
                    break;
                case Sorting.ByFirstNameDescending:
                    sortedItems = _viewModel.LoadedClassGroupStudents.OrderByDescending(student => student.FirstName);
                    break;
            }
            _viewModel.LoadedClassGroupStudents = new StudentCollection(sortedItems);
        }

        #endregion // DragNDrop

        #region Load/Save

        private void SaveClassGroup(ClassGroup classGroup)
        {
            if (classGroup == null)
            {
                return;
            }
            // Uses the dialog instance held by MainWindow. The suggested file name is the group's
            // name passed through StringHelper.ValidateFileName. Nothing is written if the dialog
            // is cancelled.
            var saveFileDialog = MainWindow.classGroupExportSaveFileDialog;
            saveFileDialog.FileName = StringHelper.ValidateFileName(classGroup.Name);
            if (saveFileDialog.ShowDialog() == true)
            {
                ClassGroupWriter.Write(saveFileDialog.FileName, classGroup);
            }
        }

        /// <summary>
        /// Obsolete. Use LoadClassGroup instead.
        /// </summary>
        /// <returns></returns>
        [Obsolete]
        private ClassGroup LoadClassGroup1()
        {
            var openFileDialog = MainWindow.classGroupImportOpenFileDialog;
            if (openFileDialog.ShowDialog() == true)
            {
                var filePath = openFileDialog.FileName;
                try
                {
                    return ClassGroupReader.Read(filePath);
                }
                catch (InvalidOperationException)
                {
                    MPJ6MessageBox.Show(Globalization.GetString("MsgErrUnknownDataTypeInClassFile"));
                }
                catch (FileFormatException)
                {
                    MPJ6MessageBox.Show(Globalization.GetString("MsgErrInvalidDataFormatInClassFile"));
                }
            }
            return null;
        }

        /// <summary>
        /// Loads class group from the file. Support xls, xlsx, csv and internal xml format.
        /// </summary>
        private void LoadClassGroup()
        {
            var openFileDialog = MainWindow.classGroupImportOpenFileDialog;
            if (openFileDialog.ShowDialog() == true)
            {
                // The preloader decides the route for the lowercased path. Files it supports go
                // through the preview window, and only a true DialogResult leads to importing its
                // DataTable. Other files are read directly as class group files, and the two known
                // read errors are shown as localized messages.
                var filePath = openFileDialog.FileName.ToLower();
                var preloader = new ClassGroupPreloader(filePath);
                if (preloader.IsPreloadSupported)
                {
                    var wnd = new ClassGroupImportExportWindow(filePath);
                    wnd.ShowDialog();
                    if (wnd.DialogResult == true)
                    {

                        var classGroup = ConvertDataTableToClassGroup(wnd.LoadedDataTable);
                        DisplayImportedClassGroup(classGroup);
                    }
                }
                else
                {
                    try
                    {
                        var classGroup = ClassGroupReader.Read(filePath);
                        DisplayImportedClassGroup(classGroup);
                    }
                    catch (InvalidOperationException)
                    {
                        MPJ6MessageBox.Show(Globalization.GetString("MsgErrUnknownDataTypeInClassFile"));
                    }
                    catch (FileFormatException)
                    {
                        MPJ6MessageBox.Show(Globalization.GetString("MsgErrInvalidDataFormatInClassFile"));
                    }
                }
            }
            else
            {
                // Cancelling the file dialog also hides the imported students grid.
                _viewModel.ImportedStudentsGridVisibility = Visibility.Collapsed;
            }
        }

        private void DisplayImportedClassGroup(ClassGroup classGroup)
        {
            // Students with both names empty are dropped and the list is sorted by the current
            // sort choice before the grid is shown.
            _viewModel.LoadedClassGroupStudents = RemoveEmptyNames(classGroup.Students);
            SortStudentsList();
            _viewModel.ImportedStudentsGridVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Seeks First and Last name columns and retrieves datatable from.
        /// </summary>
        private static ClassGroup ConvertDataTableToClassGroup(DataTable dataTable)
        {
            // Column headers are matched against the localized names for first and last name, so
            // the file's headers must match the current interface language. When either column is
            // missing, an empty ClassGroup is returned.
            var colFirstName = Globalization.GetString("Name");
            var colLastName = Globalization.GetString("Surname");
            if (dataTable.Columns.Contains(colFirstName) &&
                dataTable.Columns.Contains(colLastName))
            {
                var classGroup = new ClassGroup();
                classGroup.Students = new StudentCollection();

                var ordFirstName = dataTable.Columns[colFirstName].Ordinal;
                var ordLastName = dataTable.Columns[colLastName].Ordinal;

                var rowsCount = dataTable.Rows.Count;
                for (int i = 0; i < rowsCount; i++)
                {
                    var row = dataTable.Rows[i];
                    var items = row.ItemArray;
                    var firstName = items[ordFirstName] as string;
                    var lastName = items[ordLastName] as string;
                    // Rows are numbered from 1 as terminal numbers, so the third row becomes
                    // terminal 3. A cell that is not a string gives a null name, because of the
                    // "as string" conversion.
                    var student = new Student(i + 1, firstName, lastName);
                    classGroup.Students.Add(student);
                }
                return classGroup;
            }
            return new ClassGroup();
        }

        #region Student

        private void SaveStudent(Student student)
        {
            // Nothing is saved when both names are exactly empty.
            if (student == null || (student.FirstName == string.Empty && student.LastName == string.Empty))
            {
                return;
            }
            var saveFileDialog = MainWindow.studentExportSaveFileDialog;
            // The suggested name is the localized word for student followed by the terminal number
            // padded to two digits, so terminal 7 gives the suffix 07.
            saveFileDialog.FileName = string.Format("{0}{1:00}", Globalization.GetString("Student"), student.TerminalNumber);
            if (saveFileDialog.ShowDialog() == true)
            {
                var filePath = saveFileDialog.FileName.ToLower();
                try
                {
                    StudentWriter.Write(filePath, student);
                }
                catch (Exception)
                {
                    MPJ6MessageBox.Show(Globalization.GetString("MsgErrWritingFile"));
                }
            }
        }

        /// <summary>
        /// Loads student from provided file.
        /// </summary>
        /// <returns></returns>
        private Student LoadStudent()
        {
            var openFileDialog = MainWindow.studentImportOpenFileDialog;
            if (openFileDialog.ShowDialog() == true)
            {
                // Returns null when the dialog is cancelled or the data type is unknown, after
                // showing a message in the latter case. Other exceptions from the reader are not
                // caught here.
                var filePath = openFileDialog.FileName.ToLower();
                try
                {
                    return StudentReader.Read(filePath);
                }
                catch (InvalidOperationException)
                {
                    MPJ6MessageBox.Show(Globalization.GetString("MsgErrUnknownDataTypeInStudentFile"));
                }
            }
            return null;
        }

        #endregion // Student

        #region DataBase

        private ClassGroupDatabase LoadDatabase()
        {
            // A missing database file is silently treated as an empty database. Any other read
            // error shows a message and also falls back to an empty database.
            try
            {
                return ClassGroupDatabaseReader.Read(App.ClassGroupDataBaseFileName);
            }
            catch (InvalidOperationException)
            {
                MPJ6MessageBox.Show(Globalization.GetString("MsgErrDatabaseReadingError"));
            }
            catch (FileNotFoundException)
            {
                // pominięcie błędu, jeżeli plik nie istnieje
            }
            catch (Exception)
            {
                MPJ6MessageBox.Show(Globalization.GetString("MsgErrDatabaseReadingIgnoreError"));
            }
            return new ClassGroupDatabase();
        }

        private bool SaveDatabase()
        {
            try
            {
                // Returns true once the writer finishes. A write error shows a message and returns
                // false, which keeps Back and window closing from going ahead.
                ClassGroupDatabaseWriter.Write(App.ClassGroupDataBaseFileName, _classGroupDatabase);
                return true;
            }
            catch (Exception)
            {
                MPJ6MessageBox.Show(Globalization.GetString("MsgErrDatabaseWrite"));
                return false;
            }
        }

        private bool SaveDatabaseIfModified()
        {
            // An unmodified database needs no prompt. Yes saves and passes on the save result. No
            // discards the changes by reloading the database from the file and reports success.
            // Cancel, or any other result, returns false.
            if (_classGroupDatabase.IsModified)
            {
                var dlgResult = MPJ6MessageBox.Show(Globalization.GetString("MsgSaveChangedDatabase"), Globalization.GetString("Confirm"), MPJ6MessageBoxButtons.YesNoCancel);
                if (dlgResult == MessageBoxResult.Yes)
                {
                    return SaveDatabase();
                }
                else if (dlgResult == MessageBoxResult.No)
                {
                    _classGroupDatabase = LoadDatabase();
                    return true;
                }
                return false;
            }
            return true;
        }

        #endregion // DataBase

        #endregion // Load/Save

        public void OnWindowClosing(Object sender, CancelEventArgs e)
        {
            // The same copy-then-prompt sequence as Back. Cancelling the prompt or a failed save
            // cancels the close. Unlike Back, closing does not update the caller's terminals or
            // the stored selection.
            ClassGroup selectedClassGroup = _viewModel.SelectedClassGroup;
            CopyTempStudentsToClassGroupInDatabase(selectedClassGroup);
            if (!SaveDatabaseIfModified())
            {
                e.Cancel = true;
            }
        }
    }
}
