/*
 * Declares a workbook's sheet collection as a dispatch-only COM interface. Enumeration, adding and
 * indexed lookup all hand back plain objects, because sheets arrive as IDispatch; callers cast
 * each item to the sheet interface they use. Index and the Add arguments are VARIANTs, so any
 * value Excel accepts, or Type.Missing, can be passed.
 */
namespace Microsoft.Office.Interop.Excel {
    
    
    /// <summary>
    /// The GUID is the interface queried when an Excel object is cast to this type. Because the
    /// interface derives from IEnumerable, foreach works on it once the enumerator below is
    /// marshaled.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [global::System.Runtime.InteropServices.GuidAttribute("000208D7-0000-0000-C000-000000000046")]
    public interface Sheets : System.Collections.IEnumerable {
        
        /// <summary>
        /// The new keyword hides IEnumerable.GetEnumerator so that foreach binds here. The custom
        /// marshaler wraps the COM enumerator fetched through DispId -4 into a .NET IEnumerator.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
            ", CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f1" +
            "1d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        
        /// <summary>
        /// LCIDConversion(4) makes the runtime insert the caller's locale ID as a hidden fifth
        /// argument, after Before, After, Count and Type. The new sheet is returned as an IDispatch
        /// object that must be cast.
        /// </summary>
        [global::System.Runtime.InteropServices.LCIDConversionAttribute(4)]
        [global::System.Runtime.InteropServices.DispIdAttribute(181)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object Add([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Before, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object After, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Count, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Type);
        
        /// <summary>
        /// Read-only: there is no setter, so sheets cannot be assigned through this indexer. The
        /// result is an IDispatch object that the caller casts.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerNameAttribute("_Default")]
        object this[[global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object Index] {
            [global::System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
    }
}
