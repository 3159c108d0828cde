namespace AcAttributeTools.ToolMain
{
    /// <summary>
    /// Being const, the value is compiled into every referencing assembly, so rebuild them after
    /// changing it.
    /// </summary>
    public static class AutoCADversion
    {
        //Auto CAD version number
        public const string Version = "V14.000";
    }
}
