/*
 * Helpers for the working database. They convert a hexadecimal handle string to an ObjectId and
 * back, and open the block table record of the current space. They use Open and Close on objects
 * rather than a transaction. The caller therefore owns and must Close the record returned by
 * GetCurrentSpace.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;


namespace ElroLor.Tools.SUBs
{
    class SubFunction
    {
        public SubFunction()
        {
        }

        /// <summary>
        /// Erstellt aus einer Node-ID ('handle') die Objekt-ID ('oID'). Gibt die oID des Elements zurück.
        /// </summary>
        /// <param name="_handleStr"></param>
        /// <returns>gefundenes ObjektID</returns>
        public ObjectId Handle2ObjectID(string _handleStr)
        {
            Handle hnd;
            ObjectId oID;
            Database aktDB = HostApplicationServices.WorkingDatabase;
            try
            {
                // The handle text is read as hexadecimal, so "1A3" becomes 419. A bad string or a
                // failed lookup falls through to the Null ObjectId returned below.
                long lhn = Convert.ToInt64(_handleStr, 16);
                hnd = new Handle(lhn);
                // Passing false asks only for an existing object id; no new id is created for an
                // unknown handle.
                oID = aktDB.GetObjectId(false, hnd, 0);
                return oID;
            }
            catch
            {
            }
            return new ObjectId();
        }


        /// <summary>
        /// Erstellt aus einer Object-ID die Node-ID ('handle').
        /// </summary>
        /// <param name="_oID"></param>
        /// <returns>gefundener Handle als Zeichenkette</returns>
        public string ObjectID2Handle(ObjectId _oID)
        {
            // The object is opened ForRead just to read its handle, then closed and disposed
            // before the hexadecimal handle text is returned.
            Entity obj = (Entity)_oID.Open(OpenMode.ForRead);
            string strHandle = obj.Handle.ToString();
            obj.Close();
            obj.Dispose();
            return strHandle;
        }

        public BlockTableRecord GetCurrentSpace(OpenMode _om)
        {
            Database adb = HostApplicationServices.WorkingDatabase;

            BlockTable blockTable = null;
            BlockTableRecord blockTableRecord = null;
            try
            {
                ObjectId id;
                id = adb.BlockTableId;

                blockTable = (BlockTable)id.Open(OpenMode.ForRead);

                // TileMode true means the model tab is active, so model space is opened; otherwise
                // the paper space record is opened.
                if (adb.TileMode)
                {
                    id = blockTable[BlockTableRecord.ModelSpace];
                    blockTableRecord = (BlockTableRecord)id.Open(_om);
                }
                else
                {
                    blockTableRecord = (BlockTableRecord)blockTable[BlockTableRecord.PaperSpace].Open(_om);
                }
            }
            catch
            {
                // sollte eigentlich nicht passieren
            }
            finally
            {
                // Only the block table is closed here. The returned record stays open in mode _om,
                // and it is null if opening failed.
                if (blockTable != null)
                    blockTable.Close();
            }
            return blockTableRecord;
        }


    }

}
