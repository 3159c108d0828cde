using System;
using System.Windows;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Management;
using System.ServiceModel.Channels;
using Autodesk.AutoCAD.DatabaseServices;
using AcRemoveApplications.ToolMain;
using Autodesk.AutoCAD.EditorInput;
using System.Web;
using Autodesk.AutoCAD.GraphicsInterface;

namespace frmsExtensions
{
    /// <summary>
    /// Typ der angezeigten Farbe in der Combo
    /// </summary>
    public enum ShowStyle
    {
        /// <summary>
        /// Farbleiste als Background, Farbmodus als Text
        /// </summary>
        Normal,
        /// <summary>
        /// Farbleiste mit Text im Droppdowm, In der Combo nur die Farbleiste.
        /// </summary>
        ListOnly
    }

    /// <summary>
    /// Indikator welche Farbe selektiert wurde
    /// </summary>
    public enum SelectedColorMode
    {
        /// <summary>
        /// Aucad-Color Index
        /// </summary>
        ACI = 1,
        /// <summary>
        /// RGB TrueColor
        /// </summary>
        TrueColor = 2,
        /// <summary>
        /// Nichts
        /// </summary>
        Nothing = 0
    }
}
