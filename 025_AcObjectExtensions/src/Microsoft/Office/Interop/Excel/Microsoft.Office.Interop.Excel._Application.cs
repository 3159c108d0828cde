using Microsoft.Office.Interop.Excel;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// Partial declaration of the Excel application; after Quit, released COM references are needed
	/// or the Excel process can stay alive.
	/// </summary>
	[global::System.Runtime.InteropServices.ComImportAttribute()]
	[global::System.Reflection.DefaultMemberAttribute("_Default")]
	[global::System.Runtime.InteropServices.GuidAttribute("000208D5-0000-0000-C000-000000000046")]
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute]
	public interface _Application
	{

		/// <summary>
		/// Returns an object that represents the first sheet found in the collection of all sheets (specified by the given arguments) in any open workbook. 
		/// </summary>
		object ActiveSheet {
			[global::System.Runtime.InteropServices.DispIdAttribute(307)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			get;
		}

		/// <summary>
		/// Returns an object that represents an open workbook.
		/// </summary>
		Microsoft.Office.Interop.Excel.Workbook ActiveWorkbook {
			[global::System.Runtime.InteropServices.DispIdAttribute(308)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Returns an object that represents a collection of workbooks that are currently open in Microsoft Excel.
		/// </summary>
		Microsoft.Office.Interop.Excel.Workbooks Workbooks {
			[global::System.Runtime.InteropServices.DispIdAttribute(572)]
			[return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Quits Microsoft Excel.
		/// </summary>
		[global::System.Runtime.InteropServices.DispIdAttribute(302)]
		void Quit();

		/// <summary>
		/// Whether the Excel application window is visible.
		/// </summary>
		bool Visible {
			// Excel started through automation is hidden until Visible is set to true.
			[global::System.Runtime.InteropServices.DispIdAttribute(558)]
			[global::System.Runtime.InteropServices.LCIDConversionAttribute(0)]
			get;
			[global::System.Runtime.InteropServices.LCIDConversionAttribute(0)]
			[global::System.Runtime.InteropServices.DispIdAttribute(558)]
			[param: global::System.Runtime.InteropServices.InAttribute()]
			set;
		}
	}
}
