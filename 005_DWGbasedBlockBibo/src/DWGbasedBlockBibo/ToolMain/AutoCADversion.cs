/*
 * Holds one version string as a constant.
 */
using System;

namespace DWGbasedBlockBibo.ToolMain
{
    public static class AutoCADversion
    {
        public const string Version = "R18.100";
    }
}
