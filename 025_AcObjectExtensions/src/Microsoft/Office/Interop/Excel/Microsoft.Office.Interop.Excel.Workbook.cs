/*
 * Declares Excel's workbook collection as a local COM interface. Through it, code can create a
 * workbook with Add, open a file with Open, or walk the open workbooks with foreach through the
 * enumerator declared here. Add and Open each return a Workbook reference. Every optional
 * parameter is a VARIANT, so C# callers can leave it out; the compiler then sends Type.Missing in
 * its place, and Excel applies its own default for that argument. The locale ID that Excel expects
 * is not declared as a parameter. LCIDConversion adds it at a fixed position, so callers never
 * pass it themselves.
 */
namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// The GUID is the interface queried when an object from an Excel application's Workbooks
	/// property is cast to this type. TypeIdentifier lets definitions that share this GUID count as
	/// one type across assemblies.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Reflection.DefaultMemberAttribute("_Default")]
	[global::System.Runtime.InteropServices.GuidAttribute("000208DB-0000-0000-C000-000000000046")]
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute]
	public interface Workbooks : System.Collections.IEnumerable
	{
		/// <summary>
		/// Template is an optional VARIANT. LCIDConversion(1) places the caller's locale ID right
		/// after it, as the second argument of the underlying call. For example, Add(Type.Missing)
		/// goes out as two arguments: the missing template, then the locale ID.
		/// </summary>
		[global::System.Runtime.InteropServices.LCIDConversionAttribute(1)]
		[global::System.Runtime.InteropServices.DispIdAttribute(181)]
		[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Microsoft.Office.Interop.Excel.Workbook Add([global::System.Runtime.InteropServices.InAttribute()][global::System.Runtime.InteropServices.OptionalAttribute()][global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Template);

		/// <summary>
		/// Creates and initializes a new enumerator.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(-4)]
		[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
			", CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f1" +
			"1d50a3a")]
		new System.Collections.IEnumerator GetEnumerator();

		/// <summary>
		/// Only Filename is required, and it is sent as a BSTR. The fourteen optional VARIANTs
		/// after it are positional, so their declared order must not change. LCIDConversion(15)
		/// puts the locale ID after all fifteen declared parameters, as the sixteenth argument. For
		/// example, Open(path) from C# sends the path, fourteen Type.Missing values, then the
		/// locale ID.
		/// </summary>
		[global::System.Runtime.InteropServices.LCIDConversionAttribute(15)]
		[global::System.Runtime.InteropServices.DispIdAttribute(1923)]
		[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Microsoft.Office.Interop.Excel.Workbook Open([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Filename, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object UpdateLinks, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object ReadOnly, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Format, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Password, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object WriteResPassword, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object IgnoreReadOnlyRecommended, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Origin, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Delimiter, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Editable, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Notify, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Converter, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object AddToMru, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Local, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object CorruptLoad);
	}
}
