/*
 * Holds a fixed AutoCAD release string as a shared constant.
 */
using System;
using System.Windows.Forms;

namespace AcElreVexTools.ToolMain
{
    public static class AutoCADversion
    {
        public const string Version = "R19.100";
    }
}
