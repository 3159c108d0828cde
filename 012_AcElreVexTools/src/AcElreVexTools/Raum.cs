/*
 * Raum and Tür read a block reference's attributes through dtGetAttributes into a tag-keyed
 * dictionary and keep the values named by the caller's tag arguments. Tür also stores its
 * reference's ObjectId and the name tag, so SetRaumBezeichnung can later reopen that same
 * reference in a caller-supplied transaction and write a room name into the attribute.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using AcObjectExtensions;
using csExtensions;

namespace AcElreVexTools
{
    internal class Raum
    {
        public String Nummer { get { return _Nummer; } set { _Nummer = value; } }
        public String Name { get { return _Name; } set { _Name = value; } }

        private String _Nummer = "";
        private String _Name = "";

        public Raum(Transaction _tr, BlockReference _br, String _NameAtt, String _NummerAtt)
        {
            Dictionary<String, String> _Values = _br.dtGetAttributes(_tr);

            // Indexing the dictionary throws KeyNotFoundException when a named tag is missing on
            // the block.
            _Nummer = _Values[_NummerAtt];
            _Name = _Values[_NameAtt];
        }
    }

    internal class Tür
    {
        public String Nummer { get { return _Nummer; } set { _Nummer = value; } }

        private String _Nummer = "";
        private ObjectId _ObjectId = ObjectId.Null;
        private String _BezeichnungAttribut = "";

        public Tür(Transaction _tr, BlockReference _br, String _NameAtt, String _NummerAtt)
        {
            _BezeichnungAttribut = _NameAtt;
            Dictionary<String, String> _Values = _br.dtGetAttributes(_tr);

            _Nummer = _Values[_NummerAtt];
            _ObjectId = _br.ObjectId;
        }

        public void SetRaumBezeichnung(Transaction _tr, String _rbez)
        {
            BlockReference _br = (BlockReference)_tr.GetObject(_ObjectId, OpenMode.ForWrite);
            // The overload called with true yields attribute ObjectIds keyed by tag, which are
            // cast below. If the tag is missing, the door is left unchanged.
            Dictionary<String, Object> _Atts = _br.dtGetAttributes(_tr, true);

            if (_Atts.ContainsKey(_BezeichnungAttribut))
            {
                ObjectId _BezeichnungAttributId = (ObjectId)_Atts[_BezeichnungAttribut];
                AttributeReference _Att = (AttributeReference)_tr.GetObject(_BezeichnungAttributId, OpenMode.ForWrite);
                _Att.TextString = _rbez;
                _Att.Close();
            }

            _br.Close();
        }
    }
}
