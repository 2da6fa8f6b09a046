/*
 * Maps ENUM_TERMINALS names to the address bytes of one firmware protocol, matching members by
 * name. Each subclass passes its own private enum to the constructor, and TranslateAddress looks a
 * terminal up in the resulting table.
 */
using System;
using System.Collections.Generic;

namespace NortaTra.Terminals.Protocols
{
	public abstract class ProtocolBase
	{
		protected Dictionary<string, byte> dict = new Dictionary<string, byte>();

		public ProtocolBase(Type enumType)
		{
			// Every ENUM_TERMINALS name starts out as TERMINAL_NONE, so any name missing from the
			// protocol's enum translates to TERMINAL_NONE.
			foreach (string name in Enum.GetNames(typeof(ENUM_TERMINALS)))
				dict.Add(name, (byte)ENUM_TERMINALS.TERMINAL_NONE);

			// Names that appear only in the protocol enum are ignored. Aliases with equal values
			// are each parsed by their own name.
			foreach (string name in Enum.GetNames(enumType))
			{
				int value = (int)Enum.Parse(enumType, name);
				if (dict.ContainsKey(name))
					dict[name] = (byte)value;
			}
		}

		public byte TranslateAddress(ENUM_TERMINALS terminal)
		{
			byte translated = (byte)ENUM_TERMINALS.TERMINAL_NONE;
			string name = terminal.ToString();
			// A terminal with no table entry also falls back to TERMINAL_NONE.
			if (dict.ContainsKey(name))
				translated = dict[name];
			return translated;
		}
	}
}
