namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// XlRangeValueDataType
	/// </summary>
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlRangeValueDataType")]
	public enum XlRangeValueDataType
	{
		
		/// <summary>
		/// xlRangeValueDefault = 10
		/// </summary>
		xlRangeValueDefault = 10,
		
		/// <summary>
		/// xlRangeValueXMLSpreadsheet = 11
		/// </summary>
		xlRangeValueXMLSpreadsheet = 11,
		
		/// <summary>
		/// xlRangeValueMSPersistXML = 12
		/// </summary>
		xlRangeValueMSPersistXML = 12,
	}
}
