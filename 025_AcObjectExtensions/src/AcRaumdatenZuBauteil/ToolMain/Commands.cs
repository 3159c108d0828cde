/*
 * Registers three AutoCAD commands, and each one runs only when the global licence flag is set,
 * otherwise it shows the licence error. Two commands hand over to Tool for colour assignment and
 * the configuration dialog. The third turns room blocks into polygons and new room-stamp blocks
 * through RoomsToDatabase, using fixed settings.
 */
using System.Data.SqlTypes;
using System.Windows;
using System.Windows.Forms;
using System.ServiceModel;
using System.Collections.Generic;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Point3d = Autodesk.AutoCAD.Geometry.Point3d;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.BoundaryRepresentation;

using csExtensions;
using AcObjectExtensions;

namespace AcRaumdatenZuBauteil.ToolMain
{
    public class Commands
    {
        [CommandMethod("PELVAVEL-RaumdatenZuFarbe")]
        public void cmdAcRaumdatenZuBauteilMitFarbe()
        {
            if (ElroLor.ToolMain.mInitialize._IsLizensiert)
                Tool.Farbzuweisung(false, false);
            else
                ElroLor.PrisaLor.License.showLicenseError("PELVAVEL-TOOLS");
        }

        [CommandMethod("PELVAVEL-Raumdaten-ConfigDialog")]
        public void cmdOpenConfigDialog()
        {
            if (ElroLor.ToolMain.mInitialize._IsLizensiert)
                Tool.OpenConfigDialog();
            else
                ElroLor.PrisaLor.License.showLicenseError("PELVAVEL-TOOLS");
        }

        /// <summary>
        /// Konvertiert Raumstempel mit Umgrenzungs- und Inselpolygonen in Raumpolygone und Raumstempel.
        /// </summary>
        [CommandMethod("PELVAVEL-Raumdaten-KonvertFromGarteNia")]
        public static void cmdRoomsToDatabase()
        {
            if (ElroLor.ToolMain.mInitialize._IsLizensiert)
            {
                // "*" selects every block reference in the current space, because ReadRaumstempel
                // accepts any block name when given the wildcard.
                string _blockName = "*";
                Dictionary<string, string> _rstMapping = new Dictionary<string, string>();
                // Keys are the field names that dwgRaum recognises, and values are the attribute
                // tags read from the blocks. Tags are compared without regard to case.
                _rstMapping.Add("RAUMNUMMER", "ROOM_NUMBER");
                _rstMapping.Add("RAUMNAME", "ROOM_NAME");
                bool _MovePolygonsToPolygonLayer = true;
                // Only polylines on this layer inside the exploded blocks become room polygons;
                // they are moved to the layer named below.
                string _RoomPolygonLayer = "A74 Raumstempel.TX";
                string _RoomPolygonMoveToLayer = "A00_RoomPolygons";

                CAFMAcPlugin.RoomsToDatabase.ReadRaumstempel(_blockName, _rstMapping, _RoomPolygonLayer, _RoomPolygonMoveToLayer, _MovePolygonsToPolygonLayer);
            }
            else
                ElroLor.PrisaLor.License.showLicenseError("PELVAVEL-TOOLS");
        }
    }
}
