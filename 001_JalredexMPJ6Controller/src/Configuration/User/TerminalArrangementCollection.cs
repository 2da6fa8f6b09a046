/*
 * Keeps an observable list of named terminal arrangements, each built from the positions of a set
 * of student terminals. A new entry gets either a name the caller gives or the first free
 * localized numbered name. Index lookups pass the terminals to the stored arrangement's
 * GetPositions.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using Jalredex.MPJ6Controller.Localization;

namespace Jalredex.MPJ6Controller.Configuration.User
{
	public class TerminalArrangementCollection : ObservableCollection<TerminalArrangement>
	{
		public TerminalArrangementCollection()
		{
		}

		public TerminalArrangementCollection(IEnumerable<TerminalArrangement> oc) : base(oc)
		{
		}

		public void AddNew(GuiStudentTerminalCollection terminals)
		{
			TerminalArrangement terminalArrangement = new TerminalArrangement(GetNextNumberedName());
			terminalArrangement.AddPositions(terminals);
			Add(terminalArrangement);
		}

		public void AddNew(GuiStudentTerminalCollection terminals, string settingName)
		{
			TerminalArrangement terminalArrangement = new TerminalArrangement(settingName);
			terminalArrangement.AddPositions(terminals);
			Add(terminalArrangement);
		}
		
		/// <summary>
		/// Counts up from 1 and returns the first name not yet used: with prefix P and "P 1" and "P
		/// 2" taken, it returns "P 3". The match is exact and case-sensitive.
		/// </summary>
		public string GetNextNumberedName()
		{
			int nextNumber = 1;

			string newSettingName;
			do
			{
				newSettingName = string.Format("{0} {1}", Globalization.GetString("Setting"), nextNumber++);
			}
			while (IsNameAlreadyUsed(newSettingName));

			return newSettingName;
		}

		private bool IsNameAlreadyUsed(string name)
		{
			foreach (var terminalArrangement in this)
			{
				if (terminalArrangement.Name.Equals(name))
					return true;
			}

			return false;
		}

		/// <summary>
		/// A negative index is ignored, but an index at or past Count still throws from RemoveAt.
		/// </summary>
		public void DeleteAt(int index)
		{
			if (index > -1)
				RemoveAt(index);
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException if settingIndex is negative or not below Count.
		/// </summary>
		public void GetPositions(int settingIndex, GuiStudentTerminalCollection studentTerminals)
		{
			if (settingIndex > -1 && settingIndex < Count)
			{
				this[settingIndex].GetPositions(studentTerminals);
			}
			else
			{
				throw new System.ArgumentOutOfRangeException("Index (settingIndex)" + " out of range");
			}
		}
	}
}
