/*
 * Sex of a person; Unspecified is the zero value and therefore the default.
 */
namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
	public enum Sex
	{
		Unspecified,
		Male,
		Female
	}
}
