/*
 * Pairs a parsed Gerät with the ObjectIds it was matched to in the current and in the comparison
 * drawing, and derives a FoundState from which of those ids are set. An item is built per Gerät,
 * then RefreshState is called for each drawing where a match turns up; each call records the id
 * and recomputes the state.
 */
using Autodesk.AutoCAD.DatabaseServices;

namespace ElroLor.Tools.EIB
{
    //this class expand the "Gerät" class with a _FoundState to represent it's location
    internal class Gerät_VergleichItem
    {
        public PelvavelEibReader.Gerät mGerät
        {
            get { return _mGerät; }
            set { _mGerät = value; }
        }

        //refresh for each "RefreshState" call, it either is nothing or one return value
        internal FoundState FoundState
        {
            get { return _FoundState; }
            set { _FoundState = value; }
        }
        public ObjectId CurrentDocID
        {
            get { return _CurrentDocID; }
            set { _CurrentDocID = value; }
        }

        public ObjectId CompareDocID
        {
            get { return _CompareDocID; }
            set { _CompareDocID = value; }
        }

        PelvavelEibReader.Gerät _mGerät;
        ObjectId _CurrentDocID;
        ObjectId _CompareDocID;

        /// <summary>
        /// ObjectId.Null stands for "not found"; for any pair of ids exactly one of these four
        /// flags is true.
        /// </summary>
        bool _InBoth { get { return _CurrentDocID != ObjectId.Null && _CompareDocID != ObjectId.Null; } }
        bool _InNothing { get { return _CurrentDocID == ObjectId.Null && _CompareDocID == ObjectId.Null; } }
        bool _InCurrentDoc { get { return _CurrentDocID != ObjectId.Null && _CompareDocID == ObjectId.Null; } }
        bool _InCompareDoc { get { return _CurrentDocID == ObjectId.Null && _CompareDocID != ObjectId.Null; } }

        FoundState _FoundState = FoundState.InNothing;

        public Gerät_VergleichItem(PelvavelEibReader.Gerät _g)
        {
            _mGerät = _g;
        }

        /// <summary>
        /// _InCurrent chooses which slot _Id fills and the other slot keeps its earlier value. For
        /// example, RefreshState(a, true) gives InCurrentDoc, then RefreshState(b, false) gives
        /// InBoth.
        /// </summary>
        public void RefreshState(ObjectId _Id, bool _InCurrent)
        {
            if(_InCurrent)
            {
                _CurrentDocID = _Id;
            }
            else
            {
                _CompareDocID = _Id;
            }

            //refresh the _FoundSate value
            if (_InBoth == true)
            {
                this._FoundState = FoundState.InBoth;
                return;
            }
            if (_InCurrentDoc == true)
            {
                this._FoundState = FoundState.InCurrentDoc;
                return;
            }
            // When both ids are null no branch matches, so _FoundState keeps its previous value
            // instead of returning to InNothing.
            if (_InCompareDoc == true)
            {
                this._FoundState = FoundState.InCompareDoc;
                return;
            }
        }
        
    }


}
