namespace frmsExtensions {
  public class AcColorSelectDialog : System.Windows.Forms.Form {
    private AcIndexColor _SelectedAcIndexColor;
    public AcIndexColor SelectedAcIndexColor {
      get { return _SelectedAcIndexColor; }
      set { _SelectedAcIndexColor = value; }
    }

    private System.Drawing.Color _SelectedSystemColor;
    public System.Drawing.Color SelectedSystemColor {
      get { return _SelectedSystemColor; }
      set { _SelectedSystemColor = value; }
    }

    private int _SelectedARGBColor;
    public int SelectedARGBColor {
      get { return _SelectedARGBColor; }
      set { _SelectedARGBColor = value; }
    }

    private string _SelectedColorString;
    public string SelectedColorString {
      get { return _SelectedColorString; }
      set { _SelectedColorString = value; }
    }

    private AcIndexColorUI _acIndexColorUI;

    private int _ColorIndex = -1;

    public AcColorSelectDialog() {
      mInitialize();
    }

    private byte ToByte( string hex ) {
      int len = hex.Length;
      byte[] bytes = new byte[len / 2];
      for ( int i = 0; i < len; i += 2 ) {
        bytes[i / 2] = System.Convert.ToByte( hex.Substring( i, 2 ), 16 );
      }
      return bytes[0];
    }

    public AcColorSelectDialog( string _ColorString ) {
      if ( !_ColorString.StartsWith("#") ) {
        _ColorIndex = -1;
        int.TryParse( _ColorString, out _ColorIndex );
      }
      else {
        var _SubStrA = _ColorString.Substring( 1, 2 );
        byte _a = ToByte( _SubStrA );
        var _SubStrR = _ColorString.Substring( 3, 2 );
        byte _r = ToByte( _SubStrR );
        var _SubStrG = _ColorString.Substring( 5, 2 );
        byte _g = ToByte( _SubStrG );
        var _SubStrB = _ColorString.Substring( 7, 2 );
        byte _b = ToByte( _SubStrB );
        SelectedSystemColor = System.Drawing.Color.FromArgb( _a, _r, _g, _b );
      }
      mInitialize();
    }

    public void mInitialize() {
      InitializeComponent();
      Text = "Farbe wählen";
    }

    #region Windows Form Designer generated code

    private void btnOK_Click( object sender, System.EventArgs e ) {
      _SelectedColorString = _acIndexColorUI.SelectedColorString;
      _SelectedAcIndexColor = _acIndexColorUI.SelectedColor;
      if ( _SelectedColorString != null && _SelectedColorString.Trim() != "" ) {
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.Close();
      }
    }

    private void btnCancel_Click( object sender, System.EventArgs e ) {
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.Close();
    }

    private void InitializeComponent() {
      if ( _ColorIndex > 0 && _ColorIndex < 256 ) {
        _acIndexColorUI = new AcIndexColorUI( _ColorIndex );
      }
      else {
        _acIndexColorUI = new AcIndexColorUI( this._SelectedSystemColor );
      }
      this.pnlColorUI = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.pnlColorUI.SuspendLayout();
      this.panel2.SuspendLayout();
      this.SuspendLayout();
      // 
      // _acIndexColorUI
      // 
      this._acIndexColorUI.Dock = System.Windows.Forms.DockStyle.Fill;
      this._acIndexColorUI.Location = new System.Drawing.Point( 0, 0 );
      this._acIndexColorUI.Name = "_acIndexColorUI";
      this._acIndexColorUI.Size = new System.Drawing.Size( 358, 284 );
      this._acIndexColorUI.TabIndex = 0;
      // 
      // pnlColorUI
      // 
      this.pnlColorUI.Controls.Add( this._acIndexColorUI );
      this.pnlColorUI.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlColorUI.Location = new System.Drawing.Point( 0, 0 );
      this.pnlColorUI.Name = "pnlColorUI";
      this.pnlColorUI.Size = new System.Drawing.Size( 358, 284 );
      this.pnlColorUI.TabIndex = 1;
      // 
      // panel2
      // 
      this.panel2.Controls.Add( this.btnCancel );
      this.panel2.Controls.Add( this.btnOK );
      this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel2.Location = new System.Drawing.Point( 0, 284 );
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size( 358, 30 );
      this.panel2.TabIndex = 2;
      // 
      // btnCancel
      // 
      this.btnCancel.Dock = System.Windows.Forms.DockStyle.Left;
      this.btnCancel.Location = new System.Drawing.Point( 0, 0 );
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size( 80, 30 );
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = "Abbrechen";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler( this.btnCancel_Click );
      // 
      // btnOK
      // 
      this.btnOK.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnOK.Location = new System.Drawing.Point( 278, 0 );
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size( 80, 30 );
      this.btnOK.TabIndex = 0;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
      // 
      // AcColorSelectDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size( 358, 314 );
      this.Controls.Add( this.pnlColorUI );
      this.Controls.Add( this.panel2 );
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size( 362, 340 );
      this.Name = "AcColorSelectDialog";
      this.Text = "AcColorSelectDialog";
      this.pnlColorUI.ResumeLayout( false );
      this.panel2.ResumeLayout( false );
      this.ResumeLayout( false );

    }

    #endregion

    public System.Windows.Forms.Panel pnlColorUI;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
  }
}
