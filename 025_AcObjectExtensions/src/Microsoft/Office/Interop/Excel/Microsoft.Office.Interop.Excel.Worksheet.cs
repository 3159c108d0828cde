namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// XlPlatform
	/// </summary>
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlPlatform")]
	public enum XlPlatform
	{
        /// <summary>
        /// xlMacintosh = 1
        /// </summary>
		xlMacintosh = 1,

        /// <summary>
        /// xlMSDOS = 3
        /// </summary>
		xlMSDOS = 3,

        /// <summary>
        /// xlWindows = 2
        /// </summary>
		xlWindows = 2,
	}
}
