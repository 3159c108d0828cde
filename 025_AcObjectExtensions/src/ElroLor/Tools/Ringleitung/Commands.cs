/*
 * Registers four AutoCAD commands. Each command checks mInitialize._IsLizensiert; when it is
 * false, the command shows a license error and stops, and otherwise it hands off to the matching
 * Tool method. rBlock stores a block reference's name, extents, size and position, read inside a
 * transaction. It can later move that reference and its attributes by a vector measured from the
 * stored position. rBlockList groups such snapshots under a name, and rBlockListen holds those
 * lists and finds them by name without regard to case.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

using ElroLor.PrisaLor;
using ElroLor.ToolMain;

using System;
using System.Collections.Generic;

using acMain;

using AcObjectExtensions;

using ex = Autodesk.AutoCAD.Runtime.Exception;

namespace ElroLor.Tools.Ringleitung
{
    public class Commands
    {
        [CommandMethod("PELVAVEL-Ringleitung")]
        public void cmdPELVAVELRingleitung()
        {
            // All four commands use the same license check, with the same error text, before any
            // Tool call.
            if (!mInitialize._IsLizensiert)
            {
                License.showLicenseError("PELVAVEL-TOOLS");
                return;
            }
            Tool.runPELVAVELRingleitung();
        }

        [CommandMethod("PELVAVEL-SymboleToRaum")]
        public void cmdPELVAVELSymboleToRaum()
        {
            if (!mInitialize._IsLizensiert)
            {
                License.showLicenseError("PELVAVEL-TOOLS");
                return;
            }
            Tool.runPELVAVELSymboleToRaum();
        }
        [CommandMethod("PELVAVEL-MoveSymbols")]
        public void cmdPELVAVELReplaceSymbols()
        {
            if (!mInitialize._IsLizensiert)
            {
                License.showLicenseError("PELVAVEL-TOOLS");
                return;
            }
            Tool.runPELVAVELReplaceSymbols();
        }

        [CommandMethod("PELVAVEL-RingleitungConfig")]
        public void cmdPELVAVELCreateConfig()
        {
            if (!mInitialize._IsLizensiert)
            {
                License.showLicenseError("PELVAVEL-TOOLS");
                return;
            }
            Tool.runPELVAVELCreateConfig();
        }
    }
    /// <summary>
    /// The values are copied when the struct is built and are not refreshed afterwards, so later
    /// edits to the block reference are not reflected here.
    /// </summary>
    internal struct rBlock
    {
        public ObjectId ObjectId;
        public string Name;

        public Point3d minPoint;
        public Point3d maxPoint;
        public Double Width;
        public Double Heigth;
        public Point3d Position;


        /// <summary>
        /// The size is taken from the axis-aligned GeometricExtents box, so for example MinPoint
        /// (2,3,0) and MaxPoint (12,8,0) give Width 10 and Heigth 5.
        /// </summary>
        public rBlock(Autodesk.AutoCAD.DatabaseServices.Transaction _t, ObjectId _oId)
        {
            Autodesk.AutoCAD.DatabaseServices.BlockReference _br = (Autodesk.AutoCAD.DatabaseServices.BlockReference)_t.GetObject(_oId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);

            ObjectId = _oId;
            Name = _br.Name;

            var ext = _br.GeometricExtents;
            minPoint = ext.MinPoint;
            maxPoint = ext.MaxPoint;

            Width = maxPoint.X - minPoint.X;
            Heigth = maxPoint.Y - minPoint.Y;

            Position = _br.Position;

            _br.Close();
        }

        /// <summary>
        /// The block goes to the stored Position plus the vector, wherever it currently is, while
        /// each attribute is shifted from its own current position; for example, a stored Position
        /// (10,0,0) and a vector (5,0,0) put the block at (15,0,0).
        /// </summary>
        public void MoveToPosition(Autodesk.AutoCAD.DatabaseServices.Transaction _t, Vector3d _moveToVec)
        {
            Autodesk.AutoCAD.DatabaseServices.BlockReference _br = (Autodesk.AutoCAD.DatabaseServices.BlockReference)_t.GetObject(ObjectId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);

            _br.Position = Position.Add(_moveToVec);

            // Attribute references have their own positions and do not follow the block's
            // Position, so each one is opened for write and shifted by the same vector.
            foreach (ObjectId objId in _br.AttributeCollection)
            {
                var attRef = (Autodesk.AutoCAD.DatabaseServices.AttributeReference)_t.GetObject(objId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForWrite);
                attRef.Position = attRef.Position.Add(_moveToVec);
                // The alignment point is moved only when it differs from the origin. Any exception
                // from setting it is swallowed, leaving that attribute's alignment point as it
                // was.
                if (attRef.AlignmentPoint != new Point3d())
                {
                    try
                    {
                        attRef.AlignmentPoint = attRef.AlignmentPoint.Add(_moveToVec);
                    }
                    catch
                    {
                    }
                }
                attRef.Close();
            }

            _br.Close();
        }
    }

    /// <summary>
    /// A named list of block snapshots; Name is what rBlockListen matches on.
    /// </summary>
    internal class rBlockList : List<rBlock>
    {
        public string Name;
        public rBlockList()
        { }

        public rBlockList(string _Name)
        {
            Name = _Name;
        }

        public void addBlockreference(Autodesk.AutoCAD.DatabaseServices.Transaction _t, ObjectId _oId)
        {
            var newBlock = new rBlock(_t, _oId);

            this.Add(newBlock);
        }
    }

    internal class rBlockListen : List<rBlockList>
    {
        public rBlockListen()
        {
        }

        /// <summary>
        /// The name match ignores case through ToUpper, and if several lists match, the last one
        /// wins. When nothing matches, a new list carrying the given name is appended and returned,
        /// so repeated calls with "Raum" and "RAUM" yield the same list.
        /// </summary>
        public rBlockList GetOrCreate(string _Name)
        {
            rBlockList rl = new rBlockList();

            if (Exist(_Name))
            {
                foreach (var liste in this)
                {
                    if (liste.Name.ToUpper() == _Name.ToUpper())
                    {
                        rl = liste;
                    }
                }
            }
            else
            {
                rl.Name = _Name;
                this.Add(rl);
            }

            return rl;
        }

        /// <summary>
        /// Returns true when any list's name equals the given name, ignoring case.
        /// </summary>
        bool Exist(string _Name)
        {
            var _e = false;
            foreach (var liste in this)
            {
                if (liste.Name.ToUpper() == _Name.ToUpper())
                {
                    _e = true;
                }
            }

            return _e;

        }

        /// <summary>
        /// Returns the last list whose name matches, ignoring case. Otherwise it returns a fresh
        /// unnamed list that is not added to this collection.
        /// </summary>
        rBlockList AddListe(string _Name)
        {
            rBlockList rl = new rBlockList();

            foreach (var liste in this)
            {
                if (liste.Name.ToUpper() == _Name.ToUpper())
                {
                    rl = liste;
                }
            }

            return rl;

        }


    }
}
