/*
 * Shows two dictionaries, each mapping a key to a list of content strings, as a checkbox tree
 * under two fixed root nodes, and on OK copies every ticked key with its full list into two result
 * dictionaries. The constructor finds the roots by name, fills them through FillNode and sorts the
 * tree. AfterCheck keeps parent and child ticks in step, and a flag stops its own changes from
 * re-entering it. Callers read the result fields once the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElroLor.Tools.SearchReplaceStromKreis
{
    public class UVconfigDialog : Form
    {
        /// <summary>
        /// Filled only by cmd_ok_Click, so they stay empty after Cancel.
        /// </summary>
        public Dictionary<string, List<string>> _LayersWithTextContentResult = new Dictionary<string, List<string>>();
        public Dictionary<string, List<string>> _AttributesWithTextContentResult = new Dictionary<string, List<string>>();

        public UVconfigDialog( Dictionary<string, List<string>> _LayersWithTextContent, Dictionary<string, List<string>> _AttributesWithTextContent )
        {
            InitializeComponent();

            // Relies on the node names set in InitializeComponent; a root that is not found leaves
            // its field null.
            foreach( TreeNode _tn in trv.Nodes )
            {
                if( _tn.Name == "node_Text" )
                {
                    _textNode = _tn;
                }
                else
                if( _tn.Name == "node_Attribute" )
                {
                    _attributeNode = _tn;
                }
            }

            FillNode( _textNode, _LayersWithTextContent );
            FillNode( _attributeNode, _AttributesWithTextContent );
            // Sorts every level by text, so the display order need not follow dictionary order.
            trv.Sort();
        }

        /// <summary>
        /// The node Tag marks the level: roots have no Tag, key nodes hold their whole KeyValuePair
        /// (read back by OK), and content nodes hold the string "Content".
        /// </summary>
        private void FillNode( TreeNode _cNode, Dictionary<string, List<string>> _cDict )
        {
            TreeNode o_node;
            TreeNode o_nodeChild;
            foreach( KeyValuePair<string, List<string>> _item in _cDict )
            {
                 o_node = new TreeNode( _item.Key );
                 o_node.Tag  = _item;
                 foreach( var _child in _item.Value )
                 {
                     o_nodeChild = new TreeNode( _child );
                     o_nodeChild.Tag = "Content";
                     o_node.Nodes.Add( o_nodeChild );
                 }
                 _cNode.Nodes.Add( o_node );
            }
        }

        TreeNode _attributeNode; 
        TreeNode _textNode; 
        private void trv_AfterCheck( object sender, TreeViewEventArgs e )
        {
            // Setting Checked inside the handlers raises AfterCheck again, and this guard drops
            // those nested events. As a result a cascade goes one level only: ticking a root ticks
            // its key nodes but not their contents.
            if( _UncheckIsActive )
            {
                return;
            }
            _UncheckIsActive = true;
            if( e.Node.Checked )
            {
                TreeNodeIsCheck( e.Node );
            }
            else
            {
                TreeNodeIsUnCheck( e.Node );
            }
            _UncheckIsActive = false;
        }

        bool _UncheckIsActive;

        /// <summary>
        /// Root and key nodes tick their direct children. A content node ticks its parent key, so
        /// ticking one content selects that key's whole list.
        /// </summary>
        private void TreeNodeIsCheck( TreeNode _node )
        {
            if( _node.Tag == null )
            {
                foreach( TreeNode _tnChildren in _node.Nodes )
                {
                    _tnChildren.Checked = true;
                }
            }
            else
            if( _node.Tag.GetType() == typeof( KeyValuePair<string, List<string>> ) )
            {
                foreach( TreeNode _tnChildren in _node.Nodes )
                {
                    _tnChildren.Checked = true;
                }
            }
            else
            if( _node.Tag.GetType() == typeof( string ) )
            {
                _node.Parent.Checked = true;
            }
        }

        private void TreeNodeIsUnCheck( TreeNode _node )
        {
            if( _node.Tag == null )
            {
                foreach( TreeNode _tnChildren in _node.Nodes )
                {
                    _tnChildren.Checked = false;
                }
            }
            else
            if( _node.Tag.GetType() == typeof( KeyValuePair<string, List<string>> ) )
            {
                foreach( TreeNode _tnChildren in _node.Nodes )
                {
                    _tnChildren.Checked = false;
                }
            }
            else
            if( _node.Tag.GetType() == typeof( string ) )
            {
                // The key stays ticked while any sibling content is ticked. Example: contents A
                // and B are both ticked; unticking A keeps the key ticked, and then unticking B
                // clears it.
                bool _checked = false;
                foreach( TreeNode _tnChildren in _node.Parent.Nodes )
                {
                    if( _tnChildren.Checked == true )
                    {
                        _checked = true;
                        break;
                    }
                }

                _node.Parent.Checked = _checked;
            }
        }

        private void cmd_ok_Click( object sender, EventArgs e )
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            // Only key-level ticks are read here. Content ticks do not filter the list, and each
            // checked key returns its full Value.
            foreach( TreeNode _node in this._attributeNode.Nodes )
            {
                if( _node.Checked )
                {
                    KeyValuePair<string, List<string>> _nodeResult = (KeyValuePair<string, List<string>>)_node.Tag;
                    _AttributesWithTextContentResult.Add( _nodeResult.Key, _nodeResult.Value );
                }
            }

            foreach( TreeNode _node in this._textNode.Nodes )
            {
                if( _node.Checked )
                {
                    KeyValuePair<string, List<string>> _nodeResult = (KeyValuePair<string, List<string>>)_node.Tag;
                    _LayersWithTextContentResult.Add( _nodeResult.Key, _nodeResult.Value );
                }
            }
        }

        private void cmd_cancel_Click( object sender, EventArgs e )
        {
            // The result fields are not touched, so they remain empty.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView trv;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button cmd_ok;
        private System.Windows.Forms.Button cmd_cancel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// The root names "node_Text" and "node_Attribute" must match the constructor's lookup.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode( "Text (Layer->Content)" );
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode( "Attribute (Bezeichnung->Content)" );
            this.trv = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmd_cancel = new System.Windows.Forms.Button();
            this.cmd_ok = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // trv
            // 
            this.trv.CheckBoxes = true;
            this.trv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trv.Location = new System.Drawing.Point( 0, 26 );
            this.trv.Name = "trv";
            treeNode1.Name = "node_Text";
            treeNode1.Text = "Text (Layer->Content)";
            treeNode2.Name = "node_Attribute";
            treeNode2.Text = "Attribute (Bezeichnung->Content)";
            this.trv.Nodes.AddRange( new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2} );
            this.trv.Size = new System.Drawing.Size( 545, 343 );
            this.trv.TabIndex = 0;
            this.trv.AfterCheck += new System.Windows.Forms.TreeViewEventHandler( this.trv_AfterCheck );
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add( this.cmd_ok );
            this.panel1.Controls.Add( this.cmd_cancel );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point( 0, 369 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 545, 42 );
            this.panel1.TabIndex = 1;
            // 
            // cmd_cancel
            // 
            this.cmd_cancel.Location = new System.Drawing.Point( 10, 5 );
            this.cmd_cancel.Name = "cmd_cancel";
            this.cmd_cancel.Size = new System.Drawing.Size( 86, 30 );
            this.cmd_cancel.TabIndex = 0;
            this.cmd_cancel.Text = "Abbrechen";
            this.cmd_cancel.UseVisualStyleBackColor = true;
            this.cmd_cancel.Click += new System.EventHandler( this.cmd_cancel_Click );
            // 
            // cmd_ok
            // 
            this.cmd_ok.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmd_ok.Location = new System.Drawing.Point( 445, 5 );
            this.cmd_ok.Name = "cmd_ok";
            this.cmd_ok.Size = new System.Drawing.Size( 86, 30 );
            this.cmd_ok.TabIndex = 0;
            this.cmd_ok.Text = "Übernehmen";
            this.cmd_ok.UseVisualStyleBackColor = true;
            this.cmd_ok.Click += new System.EventHandler( this.cmd_ok_Click );
            // 
            // panel2
            // 
            this.panel2.Controls.Add( this.label1 );
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point( 0, 0 );
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size( 545, 26 );
            this.panel2.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 12, 9 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 339, 13 );
            this.label1.TabIndex = 0;
            this.label1.Text = "Wählen Sie Objekte, die in derAuwertung berücksichtigt werden sollen";
            // 
            // UVconfigDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 545, 411 );
            this.Controls.Add( this.trv );
            this.Controls.Add( this.panel2 );
            this.Controls.Add( this.panel1 );
            this.Name = "UVconfigDialog";
            this.Text = "UVconfigDialog";
            this.panel1.ResumeLayout( false );
            this.panel2.ResumeLayout( false );
            this.panel2.PerformLayout();
            this.ResumeLayout( false );

        }
    }
}
