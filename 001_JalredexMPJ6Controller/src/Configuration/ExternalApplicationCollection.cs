/*
 * Observable list of external applications, created empty or filled from a given sequence, so
 * bound views see additions and removals.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Jalredex.MPJ6Controller.Configuration
{
	public class ExternalApplicationCollection : ObservableCollection<ExternalApplication>
	{
		public ExternalApplicationCollection()
		{
		}

		public ExternalApplicationCollection(IEnumerable<ExternalApplication> oc) : base(oc)
		{
		}
	}
}
