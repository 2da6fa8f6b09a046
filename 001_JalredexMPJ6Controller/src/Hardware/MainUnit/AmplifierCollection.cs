/*
 * Observable list of Amplifier objects, so bound views are notified when amplifiers are added or
 * removed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Jalredex.MPJ6Controller.Hardware.MainUnit
{
    public class AmplifierCollection : ObservableCollection<Amplifier>
    {
        #region Constructors

        public AmplifierCollection()
            : base()
        { }

        /// <summary>
        /// Copies the given amplifiers into the new collection in their enumeration order.
        /// </summary>
        public AmplifierCollection(IEnumerable<Amplifier> oc)
            : base(oc)
        { }
        #endregion
    }
}
