/*
 * Holds one student terminal and one teacher terminal, each with its microphone flag and previous
 * ENUM_GROUPS value, plus the teacher's TeacherPreviouConnectedToTeams value; it has no behavior.
 */
namespace Jalredex.MPJ6Controller.Gui.Controls.Pages
{
	using Terminals;

	using NortaTra;

	internal class ConsultaionBackup
	{
		public GuiStudentTerminal Student { get; set; }

		public bool StudentMicOn { get; set; }

		public ENUM_GROUPS StudentPreviousTeamID { get; set; }

		public Hardware.Terminals.TeacherTerminal Teacher { get; set; }

		public bool TeacherMicOn { get; set; }

		public ENUM_GROUPS TeacherPreviousTeamID { get; set; }

		public uint TeacherPreviouConnectedToTeams { get; set; }
	}
}
