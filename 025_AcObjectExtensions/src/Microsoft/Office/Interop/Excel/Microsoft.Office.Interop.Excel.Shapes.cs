/*
 * Declares Excel's shape collection as a local dispatch-only COM interface with a single call,
 * AddPicture, which places an image file on a sheet. LinkToFile and SaveWithDocument take
 * MsoTriState members, while position and size are floats. Range coordinates come back as object,
 * so they must be converted before they are passed here.
 */
namespace Microsoft.Office.Interop.Excel {
    
    
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Reflection.DefaultMemberAttribute("_Default")]
    [global::System.Runtime.InteropServices.GuidAttribute("0002443A-0000-0000-C000-000000000046")]
    public interface Shapes {
        
        /// <summary>
        /// DispId 1723 alone binds this call. Dispatch arguments are positional, so the parameter
        /// order must stay as declared. Filename goes out as a BSTR, and the new shape comes back
        /// as an interface reference.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1723)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        Microsoft.Office.Interop.Excel.Shape AddPicture([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Filename, [global::System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Core.MsoTriState LinkToFile, [global::System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Core.MsoTriState SaveWithDocument, [global::System.Runtime.InteropServices.InAttribute()] float Left, [global::System.Runtime.InteropServices.InAttribute()] float Top, [global::System.Runtime.InteropServices.InAttribute()] float Width, [global::System.Runtime.InteropServices.InAttribute()] float Height);
    }
}
