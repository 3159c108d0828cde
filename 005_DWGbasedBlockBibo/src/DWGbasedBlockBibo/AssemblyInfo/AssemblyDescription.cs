namespace DWGbasedBlockBibo.AssemblyInfo
{
    /// <summary>
    /// Beschreibung der Assembly (Dateieigenschaften).
    /// </summary>
    internal static class AssemblyDescription
    {
        internal const string DefaultDescription = "DWGbasedBlockBibo - Drawing based block library";
    }
}
