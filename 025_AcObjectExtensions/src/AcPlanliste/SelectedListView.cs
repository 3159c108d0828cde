/*
 * Members are 0, 1 and 2, so a default-initialized value is Attribute, not None.
 */
namespace AcPlanliste
{
	public enum SelectedListView
	{
		Attribute,
		SelectedAttriute,
		None
	}
}
