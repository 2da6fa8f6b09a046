/*
 * Team work modes: one team, many teams, pairs or individual.
 */
namespace Jalredex.MPJ6Controller.Modules.LanguageLaboratory
{
	public enum TeamWorkModeCodes
	{
		OneTeam,
		ManyTeams,
		Pairs,
		Individual,
	}
}
