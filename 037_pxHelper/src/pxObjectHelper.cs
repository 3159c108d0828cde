using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;

namespace pxHelper
{
    public static class pxObjectHelper
    {

        /// <summary>
        /// Keeps prompting until a block reference named as a pipe object is picked. Only then is
        /// the last prompt result returned.
        /// </summary>
        public static Autodesk.AutoCAD.EditorInput.PromptEntityResult EntselPipeObject(Autodesk.AutoCAD.DatabaseServices.Transaction _tr, ref Autodesk.AutoCAD.EditorInput.Editor _ed, string _Messgae)
        {
            //Bool var, jedoch wird erst am ende auf "true" wechseln

            bool _bpipeObject = false;
            string _bRejectMessage = "\nSie haben kein pipeObjekt gewählt! Erneut versuchen!";
            PromptEntityOptions _peo = new PromptEntityOptions(_Messgae);

            _peo.SetRejectMessage(_bRejectMessage);
            // Only BlockReference, with exact-class matching set, can be picked. This makes the
            // cast below valid for an accepted pick.
            _peo.AddAllowedClass(typeof(BlockReference), true);

            PromptEntityResult _per = _ed.GetEntity(_peo);

            while (!_bpipeObject)
            {
                // Unless the pick is OK no object is opened. The flag stays false, so the user is prompted
                // again instead of leaving the loop.
                if (_per.Status == PromptStatus.OK)
                {
                    BlockReference _bRef = (BlockReference)_tr.GetObject(_per.ObjectId, OpenMode.ForRead);
                    BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_bRef.DynamicBlockTableRecord, OpenMode.ForRead);

                    if (pxObjectNames.IsPipeObjectName(_btr.Name))
                    {
                        _bpipeObject = true;
                    }
                    // The object came from the caller's transaction, which still owns it.
                }

                if (_bpipeObject ==false)
                {
                    // falsche auswahl
                    _ed.WriteMessage(_bRejectMessage);
                    _per = _ed.GetEntity(_peo);
                }
            }
            return _per;
        }

    }
}
