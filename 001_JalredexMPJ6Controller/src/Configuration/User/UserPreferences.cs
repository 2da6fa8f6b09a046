/*
 * Stores one user's preferences for saving as XML: selected class, recording folder, language,
 * saved terminal seating layouts, external programs and background settings, with UserID written
 * as a root attribute. Every setter except UserID raises PropertyChanged only when the new value
 * differs from the stored one. TerminalArrangement records the on-screen positions of student
 * terminals and restores them later, matching terminals to positions by list index.
 */
using Jalredex.MPJ6Controller.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Jalredex.MPJ6Controller.Configuration.User
{
    [XmlRoot("UserPreferences")]
    public class UserPreferences : INotifyPropertyChanged
    {
        #region Fields
            /// <summary>
            /// -1 marks that no class is selected; it stays the value until a class is chosen.
            /// </summary>
            private int _selectedClassID = -1;
            private string _recordingFolder;
            private string _language;
            /// <summary>
            /// Both collections start empty, not null, so callers can add items to a new instance
            /// straight away.
            /// </summary>
            private ExternalApplicationCollection _externalApplications = new ExternalApplicationCollection();
            private TerminalArrangementCollection _terminalArrangements = new TerminalArrangementCollection();
            private BackgroundType _backgroundType;
            private uint _backgroundSolidColor;
            private string _backgroundImagePath;
        #endregion Fields

        [XmlAttribute]
        public long UserID { get; set; }
        public int SelectedClassID
        { 
            get { return _selectedClassID; }
            set 
            { 
                // Value comparison for int, enum and uint; for the string properties, != compares
                // characters, not references.
                if (_selectedClassID != value)
                {
                    _selectedClassID = value;
                    NotifyPropertyChanged();
                }
            } 
        }
        public string RecordingFolder
        {
            get { return _recordingFolder; }
            set
            {
                if (_recordingFolder != value)
                {
                    _recordingFolder = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public string Language
        {
            get { return _language; }
            set
            {
                if (_language != value)
                {
                    _language = value;
                    NotifyPropertyChanged();
                }
            }
        }

        [XmlArray("TerminalArrangements")]
        [XmlArrayItem("TerminalArrangement")]
        public TerminalArrangementCollection TerminalArrangements
        {
            get { return _terminalArrangements; }
            set
            {
                // Compares references, so assigning a different collection instance notifies even
                // if its contents are the same. Adding or removing items in the current collection
                // raises nothing here.
                if (_terminalArrangements != value)
                {
                    _terminalArrangements = value;
                    NotifyPropertyChanged();
                }
            }
        }
        [XmlArray("ExternalApplications")]
        [XmlArrayItem("App")]
        public ExternalApplicationCollection ExternalApplications
        {
            get { return _externalApplications; }
            set
            {
                if (_externalApplications != value)
                {
                    _externalApplications = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public BackgroundType BackgroundType
        {
            get { return _backgroundType; }
            set
            {
                if (_backgroundType != value)
                {
                    _backgroundType = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public uint BackgroundSolidColor
        {
            get { return _backgroundSolidColor; }
            set
            {
                if (_backgroundSolidColor != value)
                {
                    _backgroundSolidColor = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string BackgroundImagePath
        {
            get { return _backgroundImagePath; }
            set
            {
                if (_backgroundImagePath != value)
                {
                    _backgroundImagePath = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The parameterless constructor is the one XmlSerializer uses; it leaves UserID at 0.
        /// </summary>
        public UserPreferences()
        {
            UserID = 0;
        }

        public UserPreferences(long userID)
        {
            UserID = userID;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// A named seating layout whose Positions line up by index with the order of the student
    /// terminals. Name and Positions are plain auto-properties, so this class never raises
    /// PropertyChanged for them.
    /// </summary>
    [XmlRoot("TerminalArrangement")]
    public class TerminalArrangement : INotifyPropertyChanged
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlArray("TerminalPositions")]
        [XmlArrayItem("TerminalPosition")]
        public List<Position> Positions { get; set; }

        public TerminalArrangement()
        {
            Name = string.Empty;
            Positions = new List<Position>();
        }
        public TerminalArrangement(string name)
        {
            Name = name;
            Positions = new List<Position>();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Appends without clearing. Calling it on a layout that already holds 3 positions, with 3
        /// terminals, leaves 6 positions, and GetPositions then applies only the first 3.
        /// </summary>
        public void AddPositions(Gui.Controls.Terminals.GuiStudentTerminalCollection studentTerminals)
        {
            foreach (var stud in studentTerminals)
            {
                Positions.Add(new Position(stud.Left, stud.Top));
            }
        }

        /// <summary>
        /// Applies positions by index up to the smaller count. With 20 terminals and 16 positions,
        /// the first 16 terminals move and the last 4 keep their places.
        /// </summary>
        public void GetPositions(Gui.Controls.Terminals.GuiStudentTerminalCollection studentTerminals)
        {
            var count = Math.Min(studentTerminals.Count, Positions.Count);
            for (int i = 0; i < count; i++)
            {
                var stud = studentTerminals[i];
                var pos = Positions[i];
                // Position X maps to Left and Y to Top, matching how AddPositions recorded them.
                stud.Left = pos.X;
                stud.Top = pos.Y;
            }
        }
    }
}
