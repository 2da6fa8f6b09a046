using System.ComponentModel;
using System.Linq;
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using NortaTra;

namespace Jalredex.MPJ6Controller.Modules.LanguageLaboratory
{
    /// <summary>
    /// One language of the interpretation mode: the group its listeners' headphones are connected to, its label
    /// (original or interpreter n), the language name the user gives it and the student terminals listening to it.
    /// </summary>
    public class Language : INotifyPropertyChanged
    {
        private string _name;
        private GuiStudentTerminalCollection _studentTerminals = new GuiStudentTerminalCollection();

        public ENUM_GROUPS ID { get; private set; }

        public string Label { get; private set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public GuiStudentTerminalCollection StudentTerminals
        {
            get { return _studentTerminals; }
            set
            {
                if (_studentTerminals != value)
                {
                    _studentTerminals = value;
                    NotifyPropertyChanged("StudentTerminals");
                }
            }
        }

        public Language(ENUM_GROUPS id, string label, string name)
        {
            ID = id;
            Label = label;
            _name = name;
        }

        /// <summary>
        /// Orders the student terminals by their number.
        /// </summary>
        public void SortTerminals()
        {
            StudentTerminals = new GuiStudentTerminalCollection(_studentTerminals.OrderBy(t => t.Number));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
