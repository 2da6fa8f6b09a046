/*
 * Contract for objects with a settable integer ID and a getUID method.
 */
namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
	interface IUniqueID
	{
		int ID { get; set; }

		int getUID();
	}
}
