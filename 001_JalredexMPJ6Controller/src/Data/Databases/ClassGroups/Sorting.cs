/*
 * Sort orders by number, last name or first name, each ascending or descending.
 */
namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
	public enum Sorting
	{
		ByNumberAscending,
		ByNumberDescending,
		ByLastNameAscending,
		ByLastNameDescending,
		ByFirstNameAscending,
		ByFirstNameDescending
	}
}
