/*
 * Shows a dialog for choosing which attribute definitions go into a target block, and in what
 * order. At construction, SetBlockNames fills the source and target combo boxes from the
 * database's block table. Choosing a source block lists its attribute definitions in lvw, and
 * choosing a target block lists its own in lvw_Nach. Rows copied across with the right button are
 * coloured LightSalmon, the target's own rows LightGray, and the up, down and left buttons work on
 * that colour coding. OK stores the target block name and the ObjectIds from lvw_Nach's row Tags,
 * in list order, in ReturnValues.
 */
using System.Windows.Forms;

using Teigha.DatabaseServices;
using System.Collections.Generic;
using System;
using Drawing= System.Drawing;

namespace AcAttributeTools.AttdefCopy.UI
{
  public partial class AcmAttribOrder:Form
  {
    private Database _db ;
    /// <summary>
    /// Keeps its default value, a null name and a null list, unless OK is clicked, so callers
    /// should check the dialog result before reading it.
    /// </summary>
    public KeyValuePair<string,List<ObjectId>> ReturnValues
    {
      get
      {
        return _ReturnValues;
      }
      set
      {
        _ReturnValues=value;
      }
    }
    private KeyValuePair<string,List<ObjectId>> _ReturnValues=default(KeyValuePair<string,List<ObjectId>>) ;
        
    
    /// <summary>
    /// SetBlockNames must run after InitializeComponent because it adds items to the combo boxes
    /// that InitializeComponent creates.
    /// </summary>
    public AcmAttribOrder(Database _d)
    {
      _db=_d;
      InitializeComponent();      
      SetBlockNames();
    }

    /// <summary>
    /// Moves the selected row up by swapping the text, colour and Tag of two neighbouring rows
    /// rather than moving the ListViewItem objects. For example, with row 2 selected, rows 1 and 2
    /// trade contents and row 1 becomes selected. On the top row, or with nothing selected, nothing
    /// is swapped.
    /// </summary>
    private void cmd_up_Click(object sender, System.EventArgs e)
    {
      if(lvw_Nach.SelectedIndices.Count>0)
      {
        int _IndexUnten=lvw_Nach.SelectedIndices[0];
        int _IndexOben=_IndexUnten-1;
        if(_IndexOben>=0)
        {
          lvw_Nach.SelectedItems.Clear();
          
          string _StText=  lvw_Nach.Items[_IndexUnten].Text;
          string _StText_oben=  lvw_Nach.Items[_IndexOben].Text;
          
          Drawing.Color _Col=lvw_Nach.Items[_IndexUnten].BackColor;
          Drawing.Color _Col_Oben=lvw_Nach.Items[_IndexOben].BackColor;
          
          object _objId= lvw_Nach.Items[_IndexUnten].Tag ;
          object _objId_Oben=lvw_Nach.Items[_IndexOben].Tag ;
          
          lvw_Nach.Items[_IndexOben].Text=_StText;
          lvw_Nach.Items[_IndexOben].BackColor=_Col;
          lvw_Nach.Items[_IndexOben].Tag=_objId;
          lvw_Nach.Items[_IndexOben].Selected=true;
          
          lvw_Nach.Items[_IndexUnten].Text=_StText_oben;
          lvw_Nach.Items[_IndexUnten].BackColor=_Col_Oben;
          lvw_Nach.Items[_IndexUnten].Tag=_objId_Oben;
        }
      }
      // Gives focus back to the list after the button click, so the selected row is shown as
      // selected.
      lvw_Nach.Select();
    }

    /// <summary>
    /// Mirrors cmd_up_Click with the row below, so nothing is swapped on the last row.
    /// </summary>
    private void cmd_down_Click(object sender, System.EventArgs e)
    {
      if(lvw_Nach.SelectedIndices.Count>0)
      {
        int _IndexOben=lvw_Nach.SelectedIndices[0];
        int _IndexUnten=_IndexOben+1;
        if(_IndexUnten < lvw_Nach.Items.Count)
        {
          lvw_Nach.SelectedItems.Clear();
          
          string _StText=  lvw_Nach.Items[_IndexOben].Text;
          string _StText_unten=  lvw_Nach.Items[_IndexUnten].Text;
          
          Drawing.Color _Col=lvw_Nach.Items[_IndexOben].BackColor;
          Drawing.Color _Col_unten=lvw_Nach.Items[_IndexUnten].BackColor;
          
          object _objId= lvw_Nach.Items[_IndexOben].Tag ;
          object _objId_Oben=lvw_Nach.Items[_IndexUnten].Tag ;
          
          lvw_Nach.Items[_IndexUnten].Text=_StText;
          lvw_Nach.Items[_IndexUnten].BackColor=_Col;
          lvw_Nach.Items[_IndexUnten].Tag=_objId;
          lvw_Nach.Items[_IndexUnten].Selected=true;
          
          lvw_Nach.Items[_IndexOben].Text=_StText_unten;
          lvw_Nach.Items[_IndexOben].BackColor=_Col_unten;
          lvw_Nach.Items[_IndexOben].Tag=_objId_Oben;
        }
      }
      lvw_Nach.Select();
    }

     private void cmd_Right_Click(object sender, System.EventArgs e)
    {
      if(lvw.SelectedIndices.Count>0)
      {
        // The row is cloned so it also stays in the source list, and the salmon colour marks it as
        // added rather than belonging to the target block.
        ListViewItem _Item=(ListViewItem)lvw.SelectedItems[0].Clone();
        _Item.BackColor=Drawing.Color.LightSalmon;
        
        bool blnExist=false;
        foreach(ListViewItem item in lvw_Nach.Items)
        {
          // The comparison is case-insensitive, so "Tag1" is rejected if "TAG1" is already listed.
          if(item.Text.ToUpper()==_Item.Text.ToUpper())
          {
            MessageBox.Show(string.Format( Resources. Res.msgAttdefinitionalreadyExist,item.Text));
            blnExist=true;
            break;
          }
        }
        if(!blnExist)
        {
          lvw_Nach.Items.Add(_Item);
        }
      }      
    }
     private void cmd_Left_Click(object sender, System.EventArgs e)
     {
       if (lvw_Nach.SelectedIndices.Count > 0)
       {
         ListViewItem _Item=lvw_Nach.SelectedItems[0];
         // Only rows added with the right button can be removed; the gray rows are the target
         // block's own definitions.
         if(_Item.BackColor==Drawing.Color.LightSalmon)
         {
        
           lvw_Nach.Items.Remove(lvw_Nach.SelectedItems[0]);
         }
         else
         {
           MessageBox.Show(Resources. Res.msgAttributdefinitionOfBlock);
         }
       }  
     }
     private void com_Von_SelectedIndexChanged(object sender, System.EventArgs e)
     {
       SetAttributeNames((ComboBox)sender,lvw,true);
     }

     private void com_Nach_SelectedIndexChanged(object sender, System.EventArgs e)
     {
      
       // Yes clears the whole list, including added rows. No removes only the previous target's
       // gray rows and keeps the salmon ones. In both cases the new target's definitions are then
       // appended.
       DialogResult _dlgResult= MessageBox.Show(Resources. Res.msgDeleteAddedAttributdefinitions, 
                                               Resources. Res.edDelete, 
                                               MessageBoxButtons.YesNo,
                                               MessageBoxIcon.Question);
       bool deleteItems=_dlgResult==DialogResult.Yes;
       SetAttributeNames((ComboBox)sender,lvw_Nach, deleteItems);
     }
     
     /// <summary>
     /// Layout blocks and blocks from external or overlay references are skipped. Blocks with
     /// attribute definitions go into both lists, and all other blocks go into the target list
     /// only. Sorting is switched on after both lists are filled.
     /// </summary>
     private void SetBlockNames()
     {
       using(Transaction tr=_db.TransactionManager.StartTransaction())       
       {
         using(BlockTable blkTab=(BlockTable)tr.GetObject(_db.BlockTableId,OpenMode.ForRead))
         {
           foreach(ObjectId id in blkTab)
           {
            using(BlockTableRecord blkRd=(BlockTableRecord)tr.GetObject(id,OpenMode.ForRead))
            {
              if( !blkRd.IsLayout && !blkRd.IsFromExternalReference && !blkRd.IsFromOverlayReference 
                 && blkRd.HasAttributeDefinitions )
              {
                string _sName=blkRd.Name;
                com_Nach.Items.Add(_sName);
                com_Von.Items.Add(_sName);
              }   
              else if( !blkRd.IsLayout && !blkRd.IsFromExternalReference && !blkRd.IsFromOverlayReference 
                      && !blkRd.HasAttributeDefinitions )
              {
                string _sName=blkRd.Name;
                com_Nach.Items.Add(_sName);
                
              }
            }
           }
           com_Von.Sorted=true;
           com_Nach.Sorted=true;
         }
       }
     }

    
     private void SetAttributeNames(ComboBox _com,ListView _lvw, bool _deleteItems)
     {
       // Expects a selected item; a null SelectedItem throws here.
       string sName=_com.SelectedItem.ToString() ;
       if (_deleteItems)
       {
         _lvw.Items.Clear();
       }
       else
       {
         List<ListViewItem> _del=new List<ListViewItem>();
         foreach (ListViewItem item in _lvw.Items)
         {
           if (item.BackColor.Equals(Drawing.Color.LightGray))
           {
             _del.Add(item);
           }
         }
         foreach (ListViewItem item in _del)
         {
           _lvw.Items.Remove(item);
         }
          
       }
       
       using(Transaction tr=_db.TransactionManager.StartTransaction())
       {
         using(BlockTable blkTab=(BlockTable)tr.GetObject(_db.BlockTableId,OpenMode.ForRead))
         {
           using(BlockTableRecord btr=(BlockTableRecord)tr.GetObject(blkTab[sName],OpenMode.ForRead))
           {
             foreach(ObjectId id in btr)
             {
               using(Entity ent=(Entity)tr.GetObject(id,OpenMode.ForRead))
               {
                 // Compares exact types, so only objects whose runtime type is AttributeDefinition
                 // are listed.
                 if(ent.GetType()==typeof(AttributeDefinition))
                 {
                   AttributeDefinition _attdef=(AttributeDefinition)ent;
                   
                   ListViewItem _lvwItem=new ListViewItem(_attdef.Tag);
                   _lvwItem.BackColor=Drawing.Color.LightGray;
                   // The ObjectId kept in Tag is what cmd_ok_Click casts back and returns, so
                   // every row must carry one.
                   _lvwItem.Tag=id;
                   _lvw.Items.Add(_lvwItem);
                 }
               }
             }
           }
         }
       }
     }

    private void cmd_ok_Click(object sender, System.EventArgs e)
    {
      DialogResult=DialogResult.OK;
      
      // Uses the combo box text as the target block name.
      string _nameNewBlk=com_Nach.Text;
      
      List<ObjectId> _lstObjIds= new List<ObjectId>();
      
     // The list's top-to-bottom order becomes the order of the returned ObjectIds.
     for(int i=0; i<lvw_Nach.Items.Count;i++)
      {
        _lstObjIds.Add((ObjectId) lvw_Nach.Items[i].Tag);
      }
      _ReturnValues= new KeyValuePair<string, List<ObjectId>>(_nameNewBlk,_lstObjIds);
      
      this.Hide();
      this.Close();
    }

    private void cmd_cancel_Click(object sender, System.EventArgs e)
    {
      // Leaves ReturnValues at its default, so a cancelled dialog returns no block name or ids.
      DialogResult=DialogResult.Cancel;
    }
  }
}
