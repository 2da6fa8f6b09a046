/*
 * Holds the state that a delimited-text import/export view binds to: the loaded DataTable, the
 * chosen field separator and text qualifier, and the lists of choices for each. The choice lists
 * are static and built once from localized labels. The constructor hands those same list instances
 * to every view model and preselects comma and no qualifier. Every setter goes through
 * SetProperty, so PropertyChanged is raised only when the stored value actually changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using Jalredex.MPJ6Controller.Localization;

namespace Jalredex.MPJ6Controller.Gui.Windows
{
    /// <summary>
    /// View model for the class/group import/export window
    /// </summary>
    public class ClassGroupImportExportWindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Pairs a localized display label with the separator character it selects; the view stores
        /// only the Value in SelectedDelimiter, and the first entry, comma, is the default.
        /// </summary>
        private static readonly List<KeyValuePair<string, char>> DefinedDelimiters = new List<KeyValuePair<string, char>>
        {
            new KeyValuePair<string, char>(Globalization.GetString("DelimiterComma"), ','),
            new KeyValuePair<string, char>(Globalization.GetString("DelimiterSemicolon"), ';'),
            new KeyValuePair<string, char>(Globalization.GetString("DelimiterTab"), '\t'),
            new KeyValuePair<string, char>(Globalization.GetString("DelimiterSpace"), ' '),
            new KeyValuePair<string, char>(Globalization.GetString("DelimiterOther"), '*')
        };

        /// <summary>
        /// The none entry carries the null character rather than a printable one, so
        /// SelectedTextQualifier can be tested against it; the quote entries use the character
        /// itself as label.
        /// </summary>
        private static readonly List<KeyValuePair<string, char>> DefinedTextQualifiers = new List<KeyValuePair<string, char>>
        {
            new KeyValuePair<string, char>(Globalization.GetString("TextQualifierNone"), '\0'),
            new KeyValuePair<string, char>("\"", '"'),
            new KeyValuePair<string, char>("'", '\'')
        };
        #region Fields

        private DataTable _dataTable;
        private char _selectedDelimiter;
        private char _selectedTextQualifier;
        private List<KeyValuePair<string, char>> _delimiters;
        private List<KeyValuePair<string, char>> _textQualifiers;

        #endregion

        public DataTable DataTable
        {
            get { return _dataTable; }
            set { SetProperty(ref _dataTable, value); }
        }

        public char SelectedDelimiter
        {
            get { return _selectedDelimiter; }
            set { SetProperty(ref _selectedDelimiter, value); }
        }

        public char SelectedTextQualifier
        {
            get { return _selectedTextQualifier; }
            set { SetProperty(ref _selectedTextQualifier, value); }
        }

        public List<KeyValuePair<string, char>> Delimiters
        {
            get { return _delimiters; }
            set { SetProperty(ref _delimiters, value); }
        }

        public List<KeyValuePair<string, char>> TextQualifiers
        {
            get { return _textQualifiers; }
            set { SetProperty(ref _textQualifiers, value); }
        }

        public ClassGroupImportExportWindowViewModel()
        {
            // Both fields start as the null character, so setting the delimiter to comma raises a
            // notification, while setting the qualifier to the null-character none entry compares
            // equal and raises nothing.
            SelectedDelimiter = DefinedDelimiters[0].Value;
            SelectedTextQualifier = DefinedTextQualifiers[0].Value;
            // The static lists are shared rather than copied, so changing their contents through
            // one instance shows in every instance.
            Delimiters = DefinedDelimiters;
            TextQualifiers = DefinedTextQualifiers;
        }

        #region Protected Methods

        /// <summary>
        /// Equals(object, object) copes with null on either side and compares chars by value, but
        /// lists and tables by reference: assigning the same list again raises nothing, while a new
        /// list with equal items does raise.
        /// </summary>
        protected void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(storage, value))
            {
                storage = value;
                // CallerMemberName fills propertyName with the calling property's name, such as
                // SelectedDelimiter; the null-conditional skips raising when no handler is
                // attached.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
