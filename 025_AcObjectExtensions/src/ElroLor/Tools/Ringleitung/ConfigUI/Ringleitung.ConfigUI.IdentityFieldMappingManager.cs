/*
 * Pairs a column heading with its content; both start as null.
 */
using System.Windows.Controls;

namespace ElroLor.Tools.Ringleitung.ConfigUI
{
	public struct IdentityField
	{
		public string SpaltenÜberschrift;
		public string Content;
	}
}
