/*
 * Observable list that holds any TerminalBase subtype, so teacher, student and switch-board
 * terminals can share one bound collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Jalredex.MPJ6Controller.Hardware.Terminals
{
    public class TerminalCollection : ObservableCollection<TerminalBase>
    {
        #region Constructors

        public TerminalCollection()
            : base()
        { }

        public TerminalCollection(IEnumerable<TerminalBase> oc)
            : base(oc)
        { }
        #endregion
    }
}
