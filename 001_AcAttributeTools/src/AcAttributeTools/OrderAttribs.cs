/*
 * Runs the attribute-ordering command. It shows AcmAttribOrder and reads the chosen target block
 * and ordered definition ids. It then adds to the target block any definitions whose tags it
 * lacks. Every reference to the block receives a matching attribute. Finally, the block name and
 * tag order go to the AttributesOrder routines. _myInit must run first, because the dialog and the
 * transactions use the database held in mInitialize._db.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows.Forms;


using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;



using Autodesk.AutoCAD.DatabaseServices;



namespace AcAttributeTools
{
    class OrderAttribs : acMain.acMain
    {

        #region Start

        public static void RunToolDialog()
        {
            _myInit();
            AttdefCopy.UI.AcmAttribOrder dlg = new AttdefCopy.UI.AcmAttribOrder(AcAttributeTools.ToolMain.mInitialize._db);

            DialogResult myRe = dlg.ShowDialog();

            // Only Cancel stops here, and any other result continues with ReturnValues.
            if (myRe == DialogResult.Cancel)
                return;

            KeyValuePair<string, List<ObjectId>> myReturn = dlg.ReturnValues;
            dlg.Dispose();


            List<AttributeDefinition> attdefObjects = new List<AttributeDefinition>();
            List<string> myOrderList = new List<string>();
            using (Transaction myTrans = AcAttributeTools.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {

                ObjectId targetBlock = ObjectId.Null;
                using (BlockTable myBtb = (BlockTable)myTrans.GetObject(AcAttributeTools.ToolMain.mInitialize._db.BlockTableId, OpenMode.ForRead))
                {

                    // The list holds both the target's own definitions and copied ones. Their
                    // tags, in this order, become the order handed on below, and the clones are
                    // passed to AddAttributes.
                    foreach (ObjectId id in myReturn.Value)
                    {
                        using (AttributeDefinition AttDef = (AttributeDefinition)myTrans.GetObject(id, OpenMode.ForRead))
                        {
                            myOrderList.Add(AttDef.Tag);

                            attdefObjects.Add((AttributeDefinition)AttDef.Clone());
                        }
                    }

                    // Looks the block up by name in the block table, using the name the dialog
                    // returned from com_Nach.
                    targetBlock = myBtb[myReturn.Key];
                }

                // AddAttributes opens its own transaction inside this one. The outer Commit must
                // follow for its changes to be kept.
                AddAttributes(targetBlock, attdefObjects);
                myTrans.Commit();
            }

            #region AcmConfiguration

            // Hands the block name and the tag list, in the user's order, to the AttributesOrder
            // routines.
            AcAttributeTools.AttributesOrder.BlockWithAttrributOrder myOrder = new AcAttributeTools.AttributesOrder.BlockWithAttrributOrder(myReturn.Key, myOrderList);

            AcAttributeTools.AttributesOrder.OrderAttribs.SetAttributeOrder(myOrder);
            AcAttributeTools.AttributesOrder.OrderAttribs.SetAttdefOrder(myOrder);

            #endregion
        }
        #endregion

        #region HilfsProzeduren


        /// <summary>
        /// Adds to the block only those definitions whose tag, compared in upper case, is not
        /// already present. The block keeps its existing definitions. Example: the block has A and
        /// B, and the list is A, C, B, so only C is added. Each new definition also yields an
        /// AttributeReference on every reference to the block.
        /// </summary>
        static void AddAttributes( ObjectId _AppendToBtr, List<AttributeDefinition> _AttdefObjects)
        {



            using (Transaction myTrans = AcAttributeTools.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {
                #region Variables

                // contains the tags of the attdefObjects
                Hashtable tagsHaveToBeApllied = new Hashtable();
                
                foreach (AttributeDefinition attdef in _AttdefObjects)
                {
                    // Keys are upper-cased tags. Hashtable.Add throws if two given definitions
                    // share a tag that differs only in case.
                    tagsHaveToBeApllied.Add(attdef.Tag.ToUpper(), attdef);
                }

               List<AttributeDefinition> myAttributCollection = new List<AttributeDefinition>();
                #endregion

                #region definitions not in blockTabelRecord
               Hashtable myNotAppliedAttdef = new Hashtable();
               foreach (string key in tagsHaveToBeApllied.Keys)
               {
                   myNotAppliedAttdef.Add(key, tagsHaveToBeApllied[key]);
               }

               #region delete already existing attdefs
               using (BlockTableRecord btr = (BlockTableRecord)myTrans.GetObject(_AppendToBtr, OpenMode.ForRead))
               {
                   // For proxy, erased, external, overlay or layout records the scan is skipped,
                   // so every given definition counts as missing.
                   if (btr.IsAProxy || btr.IsErased || btr.IsFromExternalReference || btr.IsFromOverlayReference || btr.IsLayout)
                   {

                   }
                   else
                   {
                       string tag;
                       foreach (ObjectId id in btr)
                       {
                           tag = "";
                           using (Entity myEnt = (Entity)myTrans.GetObject(id, OpenMode.ForRead))
                           {
                               if (myEnt.GetType() == typeof(AttributeDefinition))
                               {
                                   tag = ((AttributeDefinition)myEnt).Tag;
                               }
                           }

                           // An existing definition with the same tag removes that tag from the
                           // set to add.
                           if (tagsHaveToBeApllied.Contains(tag.ToUpper()))
                           {
                               myNotAppliedAttdef.Remove(tag.ToUpper());
                           }

                       }
                   }
               }

               #endregion


               #region XXXXXXXXXXXXXXXXx

               if (myNotAppliedAttdef.Count > 0)
               {

                   foreach (string attdef in myNotAppliedAttdef.Keys)
                   {
                       AttributeDefinition newAttDef = null;
                       ObjectIdCollection refIds = new ObjectIdCollection();
                       using (BlockTableRecord myBlock = (BlockTableRecord)myTrans.GetObject(_AppendToBtr, OpenMode.ForWrite))
                       {
                           // Each definition is cloned once more before appending, so the clone
                           // made by the caller is never itself added to the database.
                           newAttDef = (AttributeDefinition)((Entity)myNotAppliedAttdef[attdef]).Clone();
                           myBlock.AppendEntity(newAttDef);
                           myTrans.AddNewlyCreatedDBObject(newAttDef, true);
                           refIds = myBlock.GetBlockReferenceIds(true, true);
                       }

                       foreach (ObjectId id in refIds)
                       {
                           try
                           {
                               using (BlockReference br = (BlockReference)myTrans.GetObject(id, OpenMode.ForWrite))
                               {
                                   using (AttributeReference newAttref = new AttributeReference())
                                   {
                                       // Creates the attribute from the new definition under the
                                       // reference's transform. The position is then set from the
                                       // definition's position transformed into the reference's
                                       // space.
                                       newAttref.SetAttributeFromBlock(newAttDef, br.BlockTransform);
                                       newAttref.Position = newAttDef.Position.TransformBy(br.BlockTransform);

                                       br.AttributeCollection.AppendAttribute(newAttref);
                                       myTrans.AddNewlyCreatedDBObject(newAttref, true);
                                   }
                               }
                           }
                           catch { }


                       }

                   }

               }
               myTrans.Commit();

               #endregion



               #endregion

            }

        }



        #endregion



    }
}
