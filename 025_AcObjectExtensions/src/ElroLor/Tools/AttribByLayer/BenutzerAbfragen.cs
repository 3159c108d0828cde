/*
 * Wraps AutoCAD editor prompts for command code: keyword choices, polyline picks, real and integer
 * input, point picks and nested entity picks. Each helper builds a Prompt...Options object from
 * its arguments and calls the matching Editor method. It then either returns the raw result or
 * reduces it to a plain value, with a marker on failure: null for keywords, ObjectId.Null for
 * picks, NaN for reals, 0 for integers and a point of three double.MinValue coordinates for
 * points. Shorter overloads pass such a marker to the full overload, which reads it as "no
 * default". The two nested pick helpers loop until an acceptable object is picked or the user
 * cancels, and they read objects through the caller's top transaction.
 */
using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;

namespace ElroLor.Tools.AttribByLayer
{
    public static class BenutzerAbfragen
    {
        /// <summary>
        /// Abfrage Ja/Nein
        /// </summary>
        public enum JaNein
        {
            Ja = 1,
            Nein = 2
        }

        /// <summary>
        /// Abfrage Ja/Nein/Abbruch
        /// </summary>
        public enum JaNeinAbbruch
        {
            /// <summary>
            /// GetKWordByEnum turns these member names into prompt keywords, so renaming a member
            /// changes both what the user types and what Enum.Parse accepts back.
            /// </summary>
            Ja = 1,
            Nein = 2,
            Abbruch = 3
        }


        /// <summary>
        /// Abfrage Ja/Nein/Exit
        /// </summary>
        public enum JaNeinExit
        {
            Ja = 1,
            Nein = 2,
            /// <summary>
            /// eXit is 0, so default(JaNeinExit) and any unset field of this type are eXit; as a
            /// keyword only its name matters, not the number.
            /// </summary>
            eXit = 0
        }


        /// <summary>
        /// liefert Vorgabewert anhand einer gebenen Enum zurück
        /// </summary>
        /// <param name="_ed">This.Editor</param>
        /// <param name="_Message">anzuzeigende Abfrage</param>
        /// <param name="_EnumType">Enum, von der die Keywords gelesen werden sollen</param>
        /// <param name="_DefaultItem">Vorgabe</param>
        /// <returns></returns>
        public static object GetKWordByEnum(Editor _ed, string _Message, Type _EnumType, object _DefaultItem)
        {
            // _DefaultItem must be a member (or underlying value) of _EnumType so that a name
            // exists for the default keyword.
            string DefaultString = System.Enum.GetName(_EnumType, _DefaultItem);
            object eingRetVal = null;
            string[] enumLst = System.Enum.GetNames(_EnumType);

            PromptKeywordOptions pKeyOpts = new PromptKeywordOptions(_Message);

            foreach (string enu in enumLst)
            {
                // A member called None is left out of the keywords, so an enum can carry a "no
                // answer" value that the user cannot type.
                if (enu != "None")
                {
                    pKeyOpts.Keywords.Add(enu);
                }
            }
            // The default must be one of the keywords just added; for JaNeinAbbruch with default
            // Ja the prompt offers Ja, Nein and Abbruch, and plain Enter yields Ja.
            pKeyOpts.Keywords.Default = DefaultString;
            pKeyOpts.AppendKeywordsToMessage = true;

            PromptResult pKeyRes = _ed.GetKeywords(pKeyOpts);
            // Compares the name of the PromptStatus value, so only OK continues; cancelling leaves
            // eingRetVal null, which callers replace with their own fallback.
            if (pKeyRes.Status.ToString() == "OK")
            {
                // StringResult holds the keyword's global name, which equals the enum member name,
                // so Parse maps for example "Nein" back to a boxed JaNeinAbbruch.Nein.
                eingRetVal =  System.Enum.Parse(_EnumType, pKeyRes.StringResult);
            }
            return eingRetVal;
        }


        /// <summary>
        /// liefert Vorgabewert anhand einer gebenen Liste zurück
        /// </summary>
        /// <param name="ed">This.Editor</param>
        /// <param name="_Message">anzuzeigende Abfrage</param>
        /// <param name="_KeyWords">Die KEywords der Abfrage</param>
        /// <returns></returns>
        public static PromptResult GetKWord(Editor _ed, string _Message, List<string> _KeyWords)
        {
            // Unlike GetKWordByEnum, this returns the raw PromptResult, so the caller checks
            // Status itself and reads StringResult for the chosen word.
            PromptKeywordOptions pKeyOpts = new PromptKeywordOptions(_Message);

            foreach (string s in _KeyWords)
            {
                pKeyOpts.Keywords.Add(s);
            }

            // The first keyword becomes the default, so _KeyWords needs at least one entry; with {
            // "Ja", "Nein" } pressing Enter returns "Ja".
            pKeyOpts.Keywords.Default =
                pKeyOpts.Keywords[0].GlobalName;
            pKeyOpts.AppendKeywordsToMessage = true;

            return _ed.GetKeywords(pKeyOpts);
        }




        #region Entity auswaehlen----------------------------------------------

        /// <summary>
        /// Lets the user pick a Polyline2d and returns its id, or ObjectId.Null when the prompt
        /// ends with any status other than OK.
        /// </summary>
        public static ObjectId SelectPolyline(Editor _ed, string _Message)
        {
            ObjectId eingRetVal = ObjectId.Null;

            //Das zu unterlegende  Objekt auswählen
            PromptEntityOptions peo = new PromptEntityOptions(_Message);

            // The reject message is set before AddAllowedClass, as the editor API requires; it is
            // printed, followed by the prompt again, when an entity of another type is picked.
            peo.SetRejectMessage("\nKeine Polylinie gewählt!\n" + _Message);

            // true demands the exact type, so lightweight Polyline objects and classes derived
            // from Polyline2d are refused.
            peo.AddAllowedClass(typeof(Polyline2d), true);

            PromptEntityResult per = _ed.GetEntity(peo);

            if (per.Status.ToString() == "OK")
            {
                eingRetVal = per.ObjectId;
            }
            return eingRetVal;
        }


        /// <summary>
        /// Same pick as the overload above, but the whole result is returned, so the caller can
        /// tell Cancel from other statuses and read the picked point.
        /// </summary>
        public static PromptEntityResult SelectPolyline(Editor _ed,
         string _Message, bool _ReaultAsPromptEntityResult)
        {
            //Das zu unterlegende  Objekt auswählen
            PromptEntityOptions peo = new PromptEntityOptions(_Message);

            peo.SetRejectMessage("\nKeine Polylinie gewählt!\n" + _Message);

            peo.AddAllowedClass(typeof(Polyline2d), true);

            return _ed.GetEntity(peo);
        }

        public static PromptEntityResult SelectPolyline(Editor _ed,
         string _Message, List<string> _KeyWords)
        {
            //Das zu unterlegende  Objekt auswählen
            PromptEntityOptions peo = new PromptEntityOptions(_Message);
            // With AllowNone false an empty Enter is not accepted; typing one of _KeyWords ends
            // the prompt with status Keyword and the word in StringResult instead of an entity.
            peo.AllowNone = false;
            
            foreach (string s in _KeyWords)
            {
                peo.Keywords.Add(s);
            }
            peo.AppendKeywordsToMessage = true;

            peo.SetRejectMessage("\nKeine Polylinie gewählt!\n" + _Message);

            peo.AddAllowedClass(typeof(Polyline2d), true);

            return _ed.GetEntity(peo);
        }

        /// <summary>
        /// Accepts both lightweight Polyline and Polyline2d, including derived classes since
        /// exactMatch is false, and also reports where the entity was picked.
        /// </summary>
        public static ObjectId SelectPolyline(Editor _ed,
         string _Message, out Point3d _pickPoint)
        {
            // The out parameter must be assigned on every path; when nothing is picked it stays
            // the origin, returned together with ObjectId.Null.
            _pickPoint = new Point3d();
            ObjectId eingRetVal = ObjectId.Null;

            //Das zu unterlegende  Objekt auswählen
            PromptEntityOptions peo = new PromptEntityOptions(_Message);

            peo.SetRejectMessage("\nKeine Polylinie gewählt!\n" + _Message);

            peo.AddAllowedClass(typeof(Polyline), false);
            peo.AddAllowedClass(typeof(Polyline2d), false);

            PromptEntityResult per = _ed.GetEntity(peo);

            if (per.Status.ToString() == "OK")
            {
                _pickPoint = per.PickedPoint;   // the point picked
                eingRetVal = per.ObjectId;
            }
            return eingRetVal;
        }


        #endregion

        #region daten lesen----------------------------------------------------

        /// <summary>
        /// Fragt eine Double-Zahl ab
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_allowNegative"></param>
        /// <param name="_allowNull"></param>
        /// <param name="_Keywords"></param>
        /// <param name="_Vorgabe"></param>
        /// <returns></returns>
        public static PromptDoubleResult GetReal(Editor _ed, string _Message,
         bool _allowNegative, bool _allowNull, List<string> _Keywords)
        {
            // Passes NaN as the default, which the full overload reads as "no default", so Enter
            // alone is not accepted.
            return GetReal(_ed, _Message, _allowNegative,
              _allowNull, double.NaN, _Keywords);
        }
        /// <summary>
        /// Fragt eine Double-Zahl ab
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_allowNegative"></param>
        /// <param name="_allowNull"></param>
        /// <param name="_Keywords"></param>
        /// <param name="_Vorgabe"></param>
        /// <returns></returns>
        public static double GetReal(Editor _ed, string _Message,
         bool _allowNegative, bool _allowNull)
        {
            // Same NaN marker; the caller gets a plain double that is NaN on cancel or failure,
            // and must test it with double.IsNaN because NaN never equals itself.
            return GetReal(_ed, _Message, _allowNegative,
             _allowNull, double.NaN);
        }
        /// <summary>
        /// Fragt eine Double-Zahl ab
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_allowNegative"></param>
        /// <param name="_allowNull"></param>
        /// <param name="_Keywords"></param>
        /// <param name="_Vorgabe"></param>
        /// <returns></returns>
        public static double GetReal(Editor _ed, string _Message,
         bool _allowNegative, bool _allowNull, double _Vorgabe)
        {
            PromptDoubleOptions pntDblOpt = new PromptDoubleOptions(_Message);

            pntDblOpt.AllowNegative = _allowNegative;
            // AllowZero follows _allowNull; with both flags false only values greater than zero
            // pass.
            pntDblOpt.AllowZero = _allowNull;
            // Any real default lets Enter accept it: for _Vorgabe 2.5 the prompt offers 2.5 and an
            // empty reply returns 2.5. Without a default AllowNone stays false and an input is
            // required.
            if (!double.IsNaN(_Vorgabe))
            {
                pntDblOpt.DefaultValue = _Vorgabe;
                pntDblOpt.UseDefaultValue = true;
                pntDblOpt.AllowNone = true;
            }
            else
            {
                pntDblOpt.AllowNone = false;
            }

            PromptDoubleResult pDblRes = _ed.GetDouble(pntDblOpt);

            // Cancel and every other status besides OK are folded into NaN.
            if (pDblRes.Status.ToString() != "OK")
            {
                return double.NaN;
            }
            else
            {
                return pDblRes.Value;
            }
        }
        /// <summary>
        /// Fragt eine Double-Zahl ab
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_allowNegative"></param>
        /// <param name="_allowNull"></param>
        /// <param name="_Keywords"></param>
        /// <param name="_Vorgabe"></param>
        /// <returns></returns>
        public static PromptDoubleResult GetReal(Editor _ed, string _Message,
         bool _allowNegative, bool _allowNull, double _Vorgabe, List<string> _Keywords)
        {
            // Keywords are added first and appended to the message only when there are any; the
            // caller must read Status to see whether a number or a keyword (Status Keyword,
            // StringResult) came back.
            PromptDoubleOptions pntDblOpt = new PromptDoubleOptions(_Message);
            foreach (string s in _Keywords)
            {
                pntDblOpt.Keywords.Add(s);
            }

            if (_Keywords.Count > 0)
            {
                pntDblOpt.AppendKeywordsToMessage = true;
            }

            pntDblOpt.AllowNegative = _allowNegative;
            pntDblOpt.AllowZero = _allowNull;
            // Same NaN rule as the plain overload: a real default enables Enter, NaN makes an
            // input mandatory.
            if (!double.IsNaN(_Vorgabe))
            {
                pntDblOpt.DefaultValue = _Vorgabe;
                pntDblOpt.UseDefaultValue = true;
                pntDblOpt.AllowNone = true;
            }
            else
            {
                pntDblOpt.AllowNone = false;
            }

            return _ed.GetDouble(pntDblOpt);
        }


        /// <summary>
        /// Fragt eine ganze Zahl ab
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_allowNegative"></param>
        /// <param name="_allowNull"></param>
        /// <param name="_Vorgabe"></param>
        /// <returns></returns>
        public static PromptIntegerResult GetInt(Editor _ed, string _Message,
         bool _allowNegative, bool _allowNull, List<string> _Keywords)
        {
            // The default is 0 when zero is allowed and 1 otherwise, so the default itself always
            // satisfies AllowZero and is never negative.
            return GetInt(_ed, _Message, _allowNegative,
             _allowNull, (_allowNull) ? 0 : 1, _Keywords);
        }
        /// <summary>
        /// Fragt eine ganze Zahl ab
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_allowNegative"></param>
        /// <param name="_allowNull"></param>
        /// <param name="_Vorgabe"></param>
        /// <returns></returns>
        public static int GetInt(Editor _ed, string _Message,
              bool _allowNegative, bool _allowNull)
        {
            // Same default rule as above; the caller gets a plain int instead of the prompt
            // result.
            return GetInt(_ed, _Message, _allowNegative,
              _allowNull, (_allowNull) ? 0 : 1);
        }
        /// <summary>
        /// Fragt eine ganze Zahl ab
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_allowNegative"></param>
        /// <param name="_allowNull"></param>
        /// <param name="_Vorgabe"></param>
        /// <returns></returns>
        public static int GetInt(Editor _ed, string _Message,
         bool _allowNegative, bool _allowNull, int _Vorgabe)
        {
            // Unlike GetReal there is no marker for "no default": a default is always set and
            // Enter accepts it.
            PromptIntegerOptions pntIntOpt = new PromptIntegerOptions(_Message);

            pntIntOpt.AllowNegative = _allowNegative;
            pntIntOpt.AllowZero = _allowNull;
            pntIntOpt.DefaultValue = _Vorgabe;
            pntIntOpt.UseDefaultValue = true;
            pntIntOpt.AllowNone = true;

            PromptIntegerResult pIntRes = _ed.GetInteger(pntIntOpt);

            // Any status but OK yields 0, which is the same value an entered 0 gives when zero is
            // allowed.
            if (pIntRes.Status.ToString() != "OK")
            {
                return 0;
            }
            else
            {
                return pIntRes.Value;
            }
        }
        /// <summary>
        /// Fragt eine ganze Zahl ab
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_allowNegative"></param>
        /// <param name="_allowNull"></param>
        /// <param name="_Vorgabe"></param>
        /// <returns></returns>
        public static PromptIntegerResult GetInt(Editor _ed, string _Message,
        bool _allowNegative, bool _allowNull, int _Vorgabe, List<string> _Keywords)
        {
            PromptIntegerOptions pntIntOpt = new PromptIntegerOptions(_Message);
            foreach (string s in _Keywords)
            {
                pntIntOpt.Keywords.Add(s);
            }

            // Keywords are appended to the prompt text only when the list is not empty.
            if (_Keywords.Count > 0)
            {
                pntIntOpt.AppendKeywordsToMessage = true;
            }

            pntIntOpt.AllowNegative = _allowNegative;
            pntIntOpt.AllowZero = _allowNull;
            pntIntOpt.DefaultValue = _Vorgabe;
            pntIntOpt.UseDefaultValue = true;
            pntIntOpt.AllowNone = true;

            return _ed.GetInteger(pntIntOpt);
        }

        #region Point3d---------------------------------------------------------
        /// <summary>
        /// liefert einen Punkt, der vom User angepickt wird
        /// </summary>
        /// <param name="_ed">This.Editor</param>
        /// <param name="_Message">Anzuzeigende Abfragemeldung</param>
        /// <returns></returns>
        public static Point3d GetPoint(Editor _ed, string _Message)
        {
            // A point of three double.MinValue coordinates marks "no base point"; the same point
            // comes back when the prompt fails, so callers compare the result against it.
            return GetPoint(_ed, _Message,
              new Point3d(double.MinValue, double.MinValue, double.MinValue));
        }
        /// <summary>
        /// liefert einen Punkt, der vom User angepickt wird
        /// </summary>
        /// <param name="_ed">This.Editor</param>
        /// <param name="_Message">Anzuzeigende Abfragemeldung</param>
        /// <param name="_Vorgabe">Basispunkt einer Gummieline</param>
        /// <returns></returns>
        public static Point3d GetPoint(Editor _ed, string _Message, Point3d _Vorgabe)
        {
            PromptPointOptions pPntOptions = new PromptPointOptions(_Message);
            // An empty Enter is not accepted; the user must pick a point or cancel.
            pPntOptions.AllowNone = false;

            // default-wert angegeben?
            if (_Vorgabe != new Point3d(double.MinValue, double.MinValue, double.MinValue))
            {
                // Only a real base point turns on the rubber band: passing (0,0,0) draws a dashed
                // line from the origin to the cursor.
                pPntOptions.BasePoint = _Vorgabe;
                pPntOptions.UseBasePoint = true;
                pPntOptions.UseDashedLine = true;
            }

            PromptPointResult pPntRes = _ed.GetPoint(pPntOptions);

            // Any status but OK returns the marker point instead of a location.
            if (pPntRes.Status.ToString() != "OK")
            {
                return new Point3d(double.MinValue, double.MinValue, double.MinValue);
            }

            return pPntRes.Value;
        }

        #endregion

        #endregion

        #region Entities auf Messeraufträgen zwischen speichern----------------

        /// <summary>
        /// Wählt eine verschachtelte Blockreferenz aus
        /// </summary>
        /// <param name="_Message"></param>
        /// <param name="_RejectMessage"></param>
        /// <param name="_ExactMatch"></param>
        /// <param name="TransMatrix"></param>
        /// <param name="ContainerObjects"></param>
        /// <param name="_SelectedBlockRefId"></param>
        /// <param name="_ed"></param>
        /// <returns></returns>
        public static PromptNestedEntityResult SelectNestedBlockReference(
          string _Message, string _RejectMessage,
          bool _ExactMatch, out Matrix3d TransMatrix,
          out List<ObjectId> ContainerObjects, out ObjectId _SelectedBlockRefId,
          Editor _ed)
        {
            // Stays ObjectId.Null when the loop ends by Cancel.
            ObjectId SelectedBlockRef = ObjectId.Null;
            PromptNestedEntityResult pNestedEntRes = null;
            bool bEntNotSelected = false;
            PromptNestedEntityOptions pNestOpts =
              new PromptNestedEntityOptions(_Message);
            List<ObjectId> ReturnContainerObjects = new List<ObjectId>();
            // The plane with its normal along world Z maps onto itself, so this starts as the
            // identity and an attribute pick leaves the final transform unchanged.
            Matrix3d ReturnTransMatrix =
              Matrix3d.PlaneToWorld(new Vector3d(0.0, 0.0, 1.0));

            // Select objects until we find the blockreference we want
            while (!bEntNotSelected)
            {
                // Only OK and Cancel end or change the loop; any other status simply prompts
                // again.
                pNestedEntRes = _ed.GetNestedEntity(pNestOpts);

                if (pNestedEntRes.Status.ToString() == "OK")
                {
                    ObjectId tmpObjID = pNestedEntRes.ObjectId;
                    Database tmpDB = tmpObjID.Database;
                    // No transaction is started here; the caller must already have one open, since
                    // objects are read through the top transaction.
                    Transaction pTransaction = tmpDB.TransactionManager.TopTransaction;
                    {
                        DBObject dbObj = pTransaction.GetObject(tmpObjID, OpenMode.ForRead);

                        ObjectId[] ContainerObjs =
                          pNestedEntRes.GetContainers();

                        // A picked attribute reference is accepted at once, and the first
                        // container is taken as the block reference that owns it.
                        if (dbObj.GetType() == typeof(AttributeReference))
                        {
                            SelectedBlockRef = ContainerObjs[0];
                            bEntNotSelected = true;

                            // Nested container objects are pushed to front of list
                            for (int index = 1; index < ContainerObjs.Length; index++)
                            {
                                // Every container after the first is copied into ContainerObjects
                                // in the order GetContainers returns them.
                                ReturnContainerObjects.Add(ContainerObjs[index]);
                            }
                        }
                        else if (ContainerObjs.Length > 0)
                        {
                            // For any other entity the pick counts only if its first container is
                            // exactly a BlockReference; a top-level entity has no containers and
                            // leads to another prompt with no message.
                            DBObject dbObj2 = pTransaction.GetObject(ContainerObjs[0], OpenMode.ForRead);

                            if (dbObj2.GetType() == typeof(BlockReference))
                            {
                                SelectedBlockRef = ContainerObjs[0];
                                bEntNotSelected = true;
                                BlockReference process
                                  = (dbObj2 as BlockReference);

                                // The inverse of the block's compound transform is kept so that it
                                // can be folded into the returned transform after the loop.
                                ReturnTransMatrix =
                                  process.CompoundObjectTransform.Inverse();

                                // Nested container objects are pushed to front of list
                                for (int index = 1; index < ContainerObjs.Length; index++)
                                {
                                    ReturnContainerObjects.Add(ContainerObjs[index]);
                                }
                            }
                            dbObj2.Close();
                        }
                        dbObj.Close();
                    }
                }
                else if (pNestedEntRes.Status.ToString() == "Cancel")
                {
                    bEntNotSelected = true;
                }
            }

            _SelectedBlockRefId = SelectedBlockRef;
            ContainerObjects = ReturnContainerObjects;
            // The returned matrix is the nested result's Transform post-multiplied by
            // ReturnTransMatrix; after an attribute pick that factor is the identity, so
            // TransMatrix equals Transform.
            TransMatrix = pNestedEntRes.Transform;

            TransMatrix =
             TransMatrix.PostMultiplyBy(ReturnTransMatrix);

            return pNestedEntRes;
        }


        /// <summary>
        /// Wählt ein verschachteltes Objekt des angegebenen Typs aus
        /// </summary>
        /// <param name="_was"></param>
        /// <param name="_Message"></param>
        /// <param name="_RejectMessage"></param>
        /// <param name="_ExactMatch"></param>
        /// <param name="_ed"></param>
        /// <returns></returns>
        public static PromptNestedEntityResult Nentsel(Type _was, string _Message,
         string _RejectMessage, bool _ExactMatch, Editor _ed)
        {
            // Keeps prompting until a nested pick matches _was or the user cancels; the result is
            // returned as is, so for a BlockReference request its ObjectId is still the picked
            // nested entity and the block is the first of GetContainers().
            PromptNestedEntityResult pNestedEntRes = null;
            bool bEntNotSelected = false;
            PromptNestedEntityOptions pNestOpts =
              new PromptNestedEntityOptions(_Message);
       
            // Select objects until we find the blockreference we want
            while (!bEntNotSelected)
            {
                pNestedEntRes = _ed.GetNestedEntity(pNestOpts);

                if (pNestedEntRes.Status.ToString() == "OK")
                {
                    ObjectId tmpObjID = pNestedEntRes.ObjectId;
                    Database tmpDB = tmpObjID.Database;

                    // As above, reads through the caller's open top transaction rather than
                    // starting one.
                    Transaction tr = tmpDB.TransactionManager.TopTransaction;
                    {
                        DBObject dbObj = tr.GetObject(tmpObjID, OpenMode.ForRead);

                        // Asking for BlockReference tests the first container, not the picked
                        // object, and ignores _ExactMatch; a refused pick in this branch prompts
                        // again without _RejectMessage.
                        if (_was == typeof(BlockReference))
                        {
                            // liefert bei Attributen das übergeordnete BlockReference
                            ObjectId[] ContainerObjs = pNestedEntRes.GetContainers();
                            // A top-level entity with no container is not accepted.
                            if (ContainerObjs.Length > 0)
                            {
                                DBObject dbObj2 = tr.GetObject(ContainerObjs[0], OpenMode.ForRead);
                                if (dbObj2.GetType() == _was)
                                {
                                    bEntNotSelected = true;
                                }
                                dbObj2.Close();
                            }
                        }
                        else if (_ExactMatch && (dbObj.GetType() == _was) ||
                         !_ExactMatch && (_was.IsAssignableFrom(dbObj.GetType())))
                        {
                            // && binds tighter than ||, so the test reads (exact and same type) or
                            // (not exact and assignable); with _was Curve and _ExactMatch false a
                            // Line is accepted, with true it is refused.
                            bEntNotSelected = true;
                        }
                        else
                        {
                            // The reject message only goes to the command line; the loop then
                            // prompts again.
                            _ed.WriteMessage(_RejectMessage);
                        }
                        
                        ObjectId[] ContainerObjs2 = pNestedEntRes.GetContainers();
                        dbObj.Close();
                    }
                }
                else if (pNestedEntRes.Status.ToString() == "Cancel")
                {
                    // Cancel ends the loop and the cancelled result is returned, so callers must
                    // check Status before using its ObjectId.
                    bEntNotSelected = true;
                }
            }
            return pNestedEntRes;
        }


        #endregion
    }
}
