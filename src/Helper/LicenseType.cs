/*
 * Lists the three license kinds as enum values: trail, full and personal.
 */
namespace NetSpeed2.Helper
{
	public enum LicenseType
	{
		trail,
		full,
		personal
	}
}
