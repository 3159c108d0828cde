/*
 * Values start at 1, so default(FoundState) is 0 and matches no member.
 */
namespace ElroLor.Tools.EIB
{
	internal enum FoundState
	{
		InBoth = 1,
		InNothing,
		InCurrentDoc,
		InCompareDoc
	}
}
