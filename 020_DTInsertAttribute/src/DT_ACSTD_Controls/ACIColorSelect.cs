/*
 * A WinForms control that shows one panel filled with an AutoCAD color and lets the user change it
 * through AutoCAD's color dialog on the ACI tab. It keeps the choice in two linked fields.
 * ColorIndex holds the ACI index. ARGB holds the panel's color, but a value of zero or more in
 * ARGB is read as an index. SetColorByArgb turns such an index into a real ARGB value and paints
 * the panel, while a click stores the dialog's result directly in both fields.
 */
namespace DT_ACSTD_Controls
{
  using System;
  using System.Windows.Forms;
  using System.ComponentModel;
  using System.Drawing;
  using Autodesk.AutoCAD.Colors;
  using Autodesk.AutoCAD.Windows;
  using Autodesk.AutoCAD.DatabaseServices;

  using Color = Autodesk.AutoCAD.Colors.Color;
  using ColorDialog = Autodesk.AutoCAD.Windows.ColorDialog;


  public class ACIColorSelect : UserControl
  {
    private System.ComponentModel.IContainer components;
    private Panel colorbox;

    public bool ShowByBlockByLayerButtons
    {
      get { return _ShowByBlockByLayerButtons; }
      set { _ShowByBlockByLayerButtons = value; }
    }
    private bool _ShowByBlockByLayerButtons;

    public int ColorIndex
    {
      get { return _ColorIndex; }
      set { _ColorIndex = value; }
    }
    /// <summary>
    /// Starts at 256 and keeps that value until a constructor, the setter or a dialog pick changes
    /// it.
    /// </summary>
    private int _ColorIndex=256;

    public int ARGB
    {
      get { return _ARGB; }
      set { _ARGB = value; }
    }
    private int _ARGB;

    public ACIColorSelect()
    {
      InitializeComponent();
    }
    public ACIColorSelect(int ARGBcolor)
    {
      InitializeComponent();
      this.ARGB = ARGBcolor;

      // Must follow InitializeComponent, because SetColorByArgb writes to colorbox, which exists
      // only after that call.
      SetColorByArgb();
    }
    public ACIColorSelect(short ColorIndexNr)
    {
      int argb = 0;
      // The index is first resolved through AutoCAD's ACI table only to decide which branch runs
      // below.
      argb = Color.FromColorIndex(ColorMethod.ByAci, ColorIndexNr).ColorValue.ToArgb();

      InitializeComponent();

      if (argb >= 0) 
      {
        if (argb == 0)
        {
          ColorIndex = 0;
        }

        if (argb == 256)
        {
          ColorIndex = 256;
        }
        this.ARGB = -16777216;
      } 
      else
      {
        // Putting the index into ARGB lets SetColorByArgb convert it. Example: index 1 gives ARGB
        // 1, then ColorIndex 1 and ARGB set to ACI 1's color value.
        ARGB = ColorIndexNr;

        ColorIndex = ColorIndexNr;
      }
      SetColorByArgb();

    }


    private void colorbox_Click(object sender, System.EventArgs e)
    {
      Panel pan = (Panel)sender;
      System.Drawing.Color tempcolor = pan.BackColor;
      int tempColorInt = tempcolor.ToArgb();

      ColorDialog myColorDialog = new ColorDialog();
      myColorDialog.IncludeByBlockByLayer = ShowByBlockByLayerButtons;
      myColorDialog.SetDialogTabs(ColorDialog.ColorTabs.ACITab);

      // In both branches the dialog opens on the stored ColorIndex, not on the panel color.
      if (tempColorInt == -16777216) // schwarz darf nicht sein als Farbe daher Farbindex
      {
        myColorDialog.Color = Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)ColorIndex);
      }
      else
      {
        Autodesk.AutoCAD.Colors.Color ColTrueCol = Color.FromColor(tempcolor);
        myColorDialog.Color = Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)ColorIndex);
      }


      DialogResult returnval = myColorDialog.ShowDialog();

      if (returnval == DialogResult.OK)
      {
        // ByBlock and ByLayer have no panel color of their own, so the panel gets -16777216
        // (opaque black) and only the dialog's index is kept.
        if (myColorDialog.Color.ColorMethod == Autodesk.AutoCAD.Colors.ColorMethod.ByBlock)
        {
          pan.BackColor = System.Drawing.Color.FromArgb(-16777216);

          ARGB = -16777216;
          ColorIndex = myColorDialog.Color.ColorIndex;
        }
        else if (myColorDialog.Color.ColorMethod == Autodesk.AutoCAD.Colors.ColorMethod.ByLayer)
        {
          pan.BackColor = System.Drawing.Color.FromArgb(-16777216);

          ARGB = -16777216;
          ColorIndex = myColorDialog.Color.ColorIndex;
        }
        else
          {
          ARGB = myColorDialog.Color.ColorValue.ToArgb();
          ColorIndex = myColorDialog.Color.ColorIndex;
          pan.BackColor = myColorDialog.Color.ColorValue;
        }
      }

    }
    public void SetColorByArgb()
    {
      Autodesk.AutoCAD.Colors.Color ACadColor;
      // ARGB of zero or more is an index. Indexes 0 and 256 set ColorIndex to that value and paint
      // black. Any other index is looked up in the ACI table. Negative values are real ARGB
      // colors, and their index comes from Color.FromColor.
      if (ARGB >= 0) 
      {
        if (ARGB == 0)
        {
          ColorIndex = 0;
          ARGB = -16777216;
        }
        else if (ARGB == 256)
        {
          ARGB = -16777216;
          ColorIndex = 256;
        }
        else
        {
          ColorIndex = ARGB;
          ARGB = Color.FromColorIndex(ColorMethod.ByAci, (short)ARGB).ColorValue.ToArgb();
        }
      }
      else 
      {
        ACadColor = Color.FromColor(System.Drawing.Color.FromArgb(ARGB));
        ColorIndex = ACadColor.ColorIndex;
      }

      colorbox.BackColor = System.Drawing.Color.FromArgb(ARGB);
    }
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Only managed disposal releases the designer container; the base class is always called.
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.colorbox = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // colorbox
      // 
      this.colorbox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.colorbox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.colorbox.Location = new System.Drawing.Point(0, 0);
      this.colorbox.Name = "colorbox";
      this.colorbox.Size = new System.Drawing.Size(57, 21);
      this.colorbox.TabIndex = 0;
      this.colorbox.Click += new System.EventHandler(this.colorbox_Click);
      // 
      // ACIColorSelect
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.colorbox);
      this.Name = "ACIColorSelect";
      this.Size = new System.Drawing.Size(57, 21);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
