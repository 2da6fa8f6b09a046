/*
 * Account levels with explicit values 0 to 5, where None is zero.
 */
namespace Jalredex.MPJ6Controller.Data.Databases.UserAccounts
{
	public enum AccountType
	{
		None = 0,
		Guest = 1,
		Standard = 2,
		Administrator = 3,
		Service = 4,
		Manufacturer = 5
	}
}
