/*
 * Prepares a drawing for links to a bill of quantities: it registers the two application names
 * used for extended entity data and lets the user choose a GAEB file. The chosen path is stored as
 * a custom drawing property.
 */
using System;
using System.IO;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using AcObjectExtensions;
using frmsExtensions;
using GEABreader.BindingModel;

namespace SYDEFEN.Utilities
{
    class LinkLVHelpers
    {
        public static void RegAppInDocument(Database _db)
        {
            // AutoCAD only accepts XData under a registered application name, so both names are
            // added before any entity gets link data; names that already exist are left alone.
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                RegAppTable rat = (RegAppTable)tr.GetObject(_db.RegAppTableId, OpenMode.ForRead);
                if (!rat.Has("CIVILPLUSGEABEXTENSION"))
                {
                    rat.UpgradeOpen();
                    RegAppTableRecord rtr = new RegAppTableRecord();
                    rtr.Name = "CIVILPLUSGEABEXTENSION";
                    rat.Add(rtr);
                    tr.AddNewlyCreatedDBObject(rtr, true);
                    rtr.Close();
                    rat.DowngradeOpen();
                }
                if (!rat.Has("CIVILPLUS"))
                {
                    rat.UpgradeOpen();
                    RegAppTableRecord rtr = new RegAppTableRecord();
                    rtr.Name = "CIVILPLUS";
                    rat.Add(rtr);
                    tr.AddNewlyCreatedDBObject(rtr, true);
                    rtr.Close();
                }
                tr.Commit();
                rat.Close();
            }
        }
        public static String Select_LV(Database _db)
        {
            String LVFile = "";
            System.Reflection.Assembly exec = System.Reflection.Assembly.GetExecutingAssembly();

            FileExtension[] fe = { new FileExtension("X86", "GEAB-Leistungsverzeichnis") };

            String strAngebot = StandardDialogs.dtOpenFileDialog(exec, fe[0]);
            // A cancelled dialog or a path that does not exist returns an empty string and leaves
            // the drawing property unchanged.
            if (strAngebot != "" && File.Exists(strAngebot))
            {
                LVFile = strAngebot;
                // The path is saved under this exact key spelling, and anything reading it back
                // must use the same spelling.
                DrawingProperties.dtSetCostumProperties(_db, "CIVLIPLUS-LEISTUNGSVERZEICHNIS", LVFile, true);
            }
            return LVFile;
        }
    }
}
