namespace Microsoft.Office.Core
{
	/// <summary>
	/// Constants for use as boolean values
	/// </summary>
	[global::System.Runtime.InteropServices.TypeIdentifierAttribute("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
	public enum MsoTriState
	{
		/// <summary>
		///  -1 (0xFFFFFFFF) True/On/Yes
		/// </summary>
		msoTrue = -1,
		
		/// <summary>
		///  0 False/Off/No
		/// </summary>
		msoFalse = 0,
		
		/// <summary>
		/// Excel mostly uses msoTrue (-1) for true, not 1; passing msoCTrue where msoTrue is
		/// expected can be read differently.
		/// </summary>
		msoCTrue = 1,
		
		msoTriStateToggle = -3,
		
		msoTriStateMixed = -2,
	}
}
