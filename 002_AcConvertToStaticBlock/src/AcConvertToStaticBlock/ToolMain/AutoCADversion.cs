/*
 * Holds the AutoCAD release string "R18.100" as a single compile-time constant.
 */
using System;

namespace AcConvertToStaticBlock.ToolMain
{
    public static class AutoCADversion
    {
        public const string Version = "R18.100";
    }
}
