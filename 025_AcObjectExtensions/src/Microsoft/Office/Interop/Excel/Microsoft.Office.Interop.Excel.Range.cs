/*
 * Declares an Excel cell range as a local COM interface used to read and write cells. It is
 * dispatch-only, so each call goes through IDispatch by its DispId: only those IDs must match
 * Excel, and member order does not matter. Most values travel as VARIANTs typed as object, so
 * callers cast what they read and can pass numbers, strings or Type.Missing. Columns and Rows
 * return further ranges, so calls can chain, as in Columns.Count.
 */
namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// TypeIdentifier and the GUID let this definition count as the same COM type as any other
	/// definition carrying that GUID. Casting an Excel object to this interface queries the object
	/// for that GUID.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
	[global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[global::System.Runtime.InteropServices.GuidAttribute("00020846-0000-0000-C000-000000000046")]
	public interface Range
	{
		/// <summary>
		/// Returns a range over the columns of this range, marshaled as an interface pointer, so
		/// its Count gives the number of columns.
		/// </summary>
		Microsoft.Office.Interop.Excel.Range Columns {
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(241)]
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}
		
		/// <summary>
		/// A plain int with no VARIANT conversion. Read on Rows or Columns, it counts rows or
		/// columns rather than cells.
		/// </summary>
		int Count {
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(118)]
			get;
		}
		
		/// <summary>
		/// The default indexer, on DispId 0 and exposed under the name _Default. Both indices are
		/// optional VARIANTs, and the result is an object that the caller must cast before using
		/// it.
		/// </summary>
		[global::System.Runtime.CompilerServices.IndexerNameAttribute("_Default")]
		object this[[global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object RowIndex, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object ColumnIndex] {
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(0)]
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
			get;
			// The setter shares DispId 0 with the getter; IDispatch tells the two apart by the
			// property-put flag. The assigned value is sent as a VARIANT.
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(0)]
			[param: global::System.Runtime.InteropServices.InAttribute()]
			[param: global::System.Runtime.InteropServices.OptionalAttribute()]
			[param: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
			set;
		}
		
		/// <summary>
		/// A read-only boxed value. Convert it, for example with Convert.ToSingle, before passing
		/// it to float parameters such as those of Shapes.AddPicture.
		/// </summary>
		object Height {
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(123)]
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
			get;
		}
		
		/// <summary>
		/// Read-only like Top and Height; each comes back boxed, so arithmetic needs a numeric
		/// conversion first.
		/// </summary>
		object Left {
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(127)]
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
			get;
		}
		
		/// <summary>
		/// A read-write VARIANT. A format string assigned here is sent unchanged, and the getter
		/// returns whatever object Excel supplies.
		/// </summary>
		object NumberFormat {
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(193)]
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
			get;
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(193)]
			[param: global::System.Runtime.InteropServices.InAttribute()]
			[param: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
			set;
		}
		
		Microsoft.Office.Interop.Excel.Range Rows {
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(258)]
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}
		
		/// <summary>
		/// Read-only: with no setter here, values are written through the indexer, set_Value or
		/// Value2.
		/// </summary>
		object Text {
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(138)]
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
			get;
		}
		
		/// <summary>
		/// A boxed position that pairs with Left when placing a picture at this range through
		/// Shapes.AddPicture.
		/// </summary>
		object Top {
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(126)]
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
			get;
		}
		
		/// <summary>
		/// Value takes an argument, which a C# property cannot declare, so it is exposed as a
		/// get_Value and set_Value pair marked SpecialName on DispId 6. Pass an
		/// XlRangeValueDataType member or Type.Missing as the argument.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		[global::System.Runtime.CompilerServices.SpecialName()]
		[global::System.Runtime.InteropServices.DispIdAttribute(6)]
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
		object get_Value([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object RangeValueDataType);
		
		/// <summary>
		/// The data-type argument comes first and the new value second. For example,
		/// set_Value(Type.Missing, 42) sends 42 as a VARIANT integer in a property-put call on
		/// DispId 6.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		[global::System.Runtime.CompilerServices.SpecialName()]
		[global::System.Runtime.InteropServices.DispIdAttribute(6)]
		void set_Value([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object RangeValueDataType, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object value);

		/// <summary>
		/// Gives the same kind of value access with no data-type argument, so it is an ordinary
		/// read-write property on its own DispId, 1388.
		/// </summary>
		object Value2 {
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(1388)]
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
			get;
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
			[global::System.Runtime.InteropServices.DispIdAttribute(1388)]
			[param: global::System.Runtime.InteropServices.InAttribute()]
			[param: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
			set;
		}
	}
}
