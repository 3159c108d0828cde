using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using AcObjectExtensions;
using ElroLor.Tools.SUBs;

namespace ElroLor.Tools.Patchplan
{
    /// <summary>
    /// Patchplan: liest die Portliste (Excel, Spalten nach Patchplan.xml) in das Panelverzeichnis
    /// (Panels) und hängt es an die Zeichnung (Datei neben der Zeichnung, Pfad als
    /// Zeichnungseigenschaft "Patchplan").
    /// </summary>
    internal class Tool : acMain.acMain
    {
        internal const string DwgPropertyName = "Patchplan";

        internal static string ConfigFile
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Patchplan.xml"); }
        }

        /// <summary>
        /// Schreibt die Standardkonfiguration, wenn keine vorhanden ist oder _Overwrite gesetzt ist.
        /// </summary>
        internal static Config CreatePlanlistConfig(bool _Overwrite)
        {
            if (_Overwrite || !File.Exists(ConfigFile))
            {
                Interop.Serialize.ToXMLfile(new Config(true), ConfigFile);
            }
            return (Config)Interop.Deserialize.FromXMLfile(typeof(Config), ConfigFile);
        }

        /// <summary>
        /// Eine Zeile der Portliste je Port: Panel nach Gebäude/Etage/Raum/Schrank/Panel, Port mit
        /// Dosenort und Details. null, wenn keine Datei gewählt wurde.
        /// </summary>
        internal static Panels ReadPortlistXL(bool _AskForFile)
        {
            Config cfg = CreatePlanlistConfig(false);
            if (_AskForFile || string.IsNullOrEmpty(cfg.Excelfile) || !File.Exists(cfg.Excelfile))
            {
                OpenFileDialog ofd = new OpenFileDialog() { Filter = "Excel|*.xlsx;*.xls", Title = "Portliste wählen" };
                if (ofd.ShowDialog() != DialogResult.OK) { return null; }
                cfg.Excelfile = ofd.FileName;
                Interop.Serialize.ToXMLfile(cfg, ConfigFile);
            }

            Panels panels = new Panels();
            panels.Blockfile = cfg.Blockfile;
            Hashtable sheets = new clExcel(cfg.Excelfile).GetDatenAsHashTable(null, true, 2, false);
            foreach (Hashtable sheet in sheets.Values)
            {
                foreach (Hashtable row in ((Hashtable)sheet["DATA"]).Values)
                {
                    Func<int, string> cell = col => row.ContainsKey(col) ? Convert.ToString(row[col]).Trim() : "";
                    if (cell(cfg.Panel.ColSchrank) == "" || cell(cfg.Panel.ColPort) == "") { continue; }
                    Panel panel = panels.Find(p => p.Gebaeude == cell(cfg.Panel.ColGebaeude) && p.Etage == cell(cfg.Panel.ColEtage)
                        && p.Raumnr == cell(cfg.Panel.ColRaumnr) && p.Schrank == cell(cfg.Panel.ColSchrank) && p.HE == cell(cfg.Panel.ColPanel));
                    if (panel == null)
                    {
                        panel = new Panel() { Gebaeude = cell(cfg.Panel.ColGebaeude), Etage = cell(cfg.Panel.ColEtage), Raumnr = cell(cfg.Panel.ColRaumnr),
                                              Schrank = cell(cfg.Panel.ColSchrank), HE = cell(cfg.Panel.ColPanel) };
                        panels.Add(panel);
                    }
                    DosePort port = new DosePort() { Gebaeude = cell(cfg.Port.ColGebaeude), Etage = cell(cfg.Port.ColEtage), Raumnr = cell(cfg.Port.ColRaumnr), Port = cell(cfg.Port.ColPort) };
                    foreach (Portdetails pd in cfg.Portdetails)
                    {
                        port.Details.Add(new DosePortdetails(pd.Bezeichnung, cell(pd.Spalte)));
                    }
                    panel.Port[cell(cfg.Panel.ColPort)] = port;
                }
            }
            return panels;
        }

        /// <summary>
        /// PELVAVEL-AttachPanelDirectory: Panelverzeichnis aus der Portliste lesen und der Zeichnung
        /// anhängen.
        /// </summary>
        internal static void AttachPanelDirectory()
        {
            _myInit();
            Panels panels = ReadPortlistXL(false);
            if (panels == null) { return; }
            string dwg = _db.Filename;
            string file = (dwg == "" ? Path.Combine(Environment.CurrentDirectory, "Zeichnung") : Path.Combine(Path.GetDirectoryName(dwg), Path.GetFileNameWithoutExtension(dwg))) + ".panels";
            if (!Interop.Serialize.ToBinaryFile(panels, file))
            {
                _ed.WriteMessage("\nPanelverzeichnis konnte nicht geschrieben werden: " + file);
                return;
            }
            using (_doc.LockDocument())
            {
                _db.dtSetCostumProperties(DwgPropertyName, file, true);
            }
            int ports = 0;
            panels.ForEach(p => ports += p.Port.Count);
            _ed.WriteMessage("\nPanelverzeichnis angehängt: " + panels.Count.ToString() + " Panels, " + ports.ToString() + " Ports (" + file + ")");
        }
    }
}
