/*
 * Holds the targeted AutoCAD release string as one compile-time constant.
 */
using System;
namespace AcRemoveApplications.ToolMain
{
    public static class AutoCADversion
    {
        public const string Version = "R20.000";
    }
}
