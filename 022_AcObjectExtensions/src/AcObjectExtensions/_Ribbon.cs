/*
 * Adds command buttons to the AutoCAD ribbon. It first finds or creates the named tab and panel,
 * and skips the add when a button of that name already exists there. Each public overload takes
 * the ribbon control from the ribbon palette set, resolves the tab, then resolves the panel, which
 * is appended, placed at an index or placed after another panel. It then hands off to the
 * text-button path when no image bytes are given, or to the image-button path otherwise. Buttons
 * are stacked up to three per row panel: text buttons go in rows whose name carries a fixed
 * prefix, and image buttons go in the other rows. Every created button gets an AdskCommandHandler,
 * which sends the button's CommandParameter string to the active document.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Windows;
using RibbonButton = Autodesk.Windows.RibbonButton;

namespace AcObjectExtensions
{
  public static class _Ribbon
  {
    #region Ribbon

    public static void dtAddRibbonButton(this Assembly _assem, string _RibbonTabname, string _RibbonPanelName,
                                         string _ButtonName, string _Command, string _CommandDescription,
                                         byte[] _imageData)
    {
      RibbonControl _MainNode = RibbonServices.RibbonPaletteSet.RibbonControl;

      RibbonTab _Tab = dtGetorCreateRibbonTab(_MainNode, _RibbonTabname);

      RibbonPanel _RibbonPanel = dtGetOrCreateRibbonPanel(_Tab, _RibbonPanelName);

      // A null array picks the text button; any non-null array, even an empty one, takes the image
      // path, where an empty stream leaves the button without an image.
      if (_imageData == null)
        dtAddRibbonButton(_RibbonPanel, _ButtonName, _Command, _CommandDescription);
      else
        dtAddRibbonButton(_RibbonPanel, _ButtonName, _Command, _CommandDescription, _imageData);
    }

    public static void dtAddRibbonButton(this Assembly _assem, string _RibbonTabname, string _RibbonPanelName,
                                         int _Position, string _ButtonName, string _Command, string _CommandDescription,
                                         byte[] _imageData)
    {
      RibbonControl _MainNode = RibbonServices.RibbonPaletteSet.RibbonControl;

      RibbonTab _Tab = dtGetorCreateRibbonTab(_MainNode, _RibbonTabname);

      // An existing panel keeps its place; _Position only matters when the panel has to be
      // created.
      RibbonPanel _RibbonPanel = dtGetOrCreateRibbonPanel(_Tab, _RibbonPanelName, _Position);

      if (_imageData == null)
        dtAddRibbonButton(_RibbonPanel, _ButtonName, _Command, _CommandDescription);
      else
        dtAddRibbonButton(_RibbonPanel, _ButtonName, _Command, _CommandDescription, _imageData);
    }

    public static void dtAddRibbonButton(this Assembly _assem, string _RibbonTabname, string _RibbonPanelName,
                                         string _PositionAfter, string _ButtonName, string _Command,
                                         string _CommandDescription, byte[] _imageData)
    {
      RibbonControl _MainNode = RibbonServices.RibbonPaletteSet.RibbonControl;

      RibbonTab _Tab = dtGetorCreateRibbonTab(_MainNode, _RibbonTabname);

      // As with the index overload, _PositionAfter is used only when the panel is newly created.
      RibbonPanel _RibbonPanel = dtGetOrCreateRibbonPanel(_Tab, _RibbonPanelName, _PositionAfter);

      if (_imageData == null)
        dtAddRibbonButton(_RibbonPanel, _ButtonName, _Command, _CommandDescription);
      else
        dtAddRibbonButton(_RibbonPanel, _ButtonName, _Command, _CommandDescription, _imageData);
    }

    private static RibbonTab dtGetorCreateRibbonTab(this RibbonControl _MainNode, string _TabName)
    {
      RibbonTab _Tab = null;

      foreach (RibbonTab t in _MainNode.Tabs)
      {
        try
        {
          // Title or Name must equal _TabName ignoring case; if reading them throws, as a null
          // Name would, the catch retries the match on Title alone.
          if (t.Title.ToUpper() == _TabName.ToUpper() || t.Name.ToUpper() == _TabName.ToUpper())
          {
            _Tab = t;
            break;
          }
        }
        catch
        {
          if (t.Title.ToUpper() == _TabName.ToUpper())
          {
            _Tab = t;
            break;
          }
        }
      }
      if (_Tab == null)
      {
        // A new tab is appended after all others with Name and Title both set to the requested
        // text, and the tick count in its Id gives tabs added at different times different ids.
        _Tab = new RibbonTab {Name = _TabName, Title = _TabName, Id = (DateTime.Now.Ticks).ToString() + _TabName};

        _MainNode.Tabs.Add(_Tab);
      }
      return _Tab;
    }

    private static RibbonPanel dtGetOrCreateRibbonPanel(this RibbonTab _cTab, string _PanelName)
    {
      RibbonPanel _RibbonPanel = null;

      foreach (RibbonPanel p in _cTab.Panels)
      {
        try
        {
          // Panels are matched through their Source, on Title or Name ignoring case, with the same
          // Title-only retry as the tab search.
          if (p.Source.Title.ToUpper() == _PanelName.ToUpper() || p.Source.Name.ToUpper() == _PanelName.ToUpper())
          {
            _RibbonPanel = p;
            break;
          }
        }
        catch
        {
          if (p.Source.Title.ToUpper() == _PanelName.ToUpper())
          {
            _RibbonPanel = p;
            break;
          }
        }
      }
      if (_RibbonPanel == null)
      {
        _RibbonPanel = new RibbonPanel {Source = new RibbonPanelSource {Name = _PanelName, Title = _PanelName}};

        _RibbonPanel.UID = (DateTime.Now.Ticks).ToString() + _PanelName;

        _cTab.Panels.Add(_RibbonPanel);
      }
      return _RibbonPanel;
    }

    private static RibbonPanel dtGetOrCreateRibbonPanel(this RibbonTab _cTab, string _PanelName, int _Position)
    {
      RibbonPanel _RibbonPanel = null;

      foreach (RibbonPanel p in _cTab.Panels)
      {
        try
        {
          if (p.Source.Title.ToUpper() == _PanelName.ToUpper() || p.Source.Name.ToUpper() == _PanelName.ToUpper())
          {
            _RibbonPanel = p;
            break;
          }
        }
        catch
        {
          if (p.Source.Title.ToUpper() == _PanelName.ToUpper())
          {
            _RibbonPanel = p;
            break;
          }
        }
      }
      if (_RibbonPanel == null)
      {
        _RibbonPanel = new RibbonPanel {Source = new RibbonPanelSource {Name = _PanelName, Title = _PanelName}};

        _RibbonPanel.UID = (DateTime.Now.Ticks).ToString() + _PanelName;

        // An index at or past the end appends: with 2 panels, _Position 2 or 5 appends, while
        // _Position 0 puts the new panel first.
        if (_cTab.Panels.Count <= _Position)
          _cTab.Panels.Add(_RibbonPanel);
        else
          _cTab.Panels.Insert(_Position, _RibbonPanel);
      }
      return _RibbonPanel;
    }

    private static RibbonPanel dtGetOrCreateRibbonPanel(this RibbonTab _cTab, string _PanelName, string _PositionAfter)
    {
      RibbonPanel _RibbonPanel = null;

      foreach (RibbonPanel p in _cTab.Panels)
      {
        try
        {
          if (p.Source.Title.ToUpper() == _PanelName.ToUpper() || p.Source.Name.ToUpper() == _PanelName.ToUpper())
          {
            _RibbonPanel = p;
            break;
          }
        }
        catch
        {
          if (p.Source.Title.ToUpper() == _PanelName.ToUpper())
          {
            _RibbonPanel = p;
            break;
          }
        }
      }
      if (_RibbonPanel == null)
      {
        // _Pindex defaults to Count, so when no panel titled _PositionAfter exists the new panel
        // is appended.
        int _Pindex = _cTab.Panels.Count;
        int _Panelnum = 0;
        foreach (RibbonPanel p in _cTab.Panels)
        {
          // _Panelnum is raised before the compare, so it ends as the index just after the match:
          // with panels A, B, C and _PositionAfter "b", _Pindex is 2 and the new panel goes
          // between B and C. Only Title is compared, and panels whose Title throws are passed
          // over.
          _Panelnum++;
          try
          {
            if (p.Source.Title.ToUpper() == _PositionAfter.ToUpper())
            {
              _Pindex = _Panelnum;
              break;
            }
          }
          catch
          {
          }
        }
        _RibbonPanel = new RibbonPanel {Source = new RibbonPanelSource {Name = _PanelName, Title = _PanelName}};
        _RibbonPanel.UID = (DateTime.Now.Ticks).ToString() + _PanelName;

        // A match on the last panel gives _Pindex equal to Count, which appends.
        if (_cTab.Panels.Count <= _Pindex)
          _cTab.Panels.Add(_RibbonPanel);
        else
          _cTab.Panels.Insert(_Pindex, _RibbonPanel);
      }
      return _RibbonPanel;
    }

    /// <summary>
    /// Only items whose runtime type is exactly RibbonButton are considered; subclasses and unnamed
    /// items are passed over.
    /// </summary>
    private static RibbonButton dtFindRowButton(RibbonRowPanel _RowPanel, string _ButtonName)
    {
      foreach (RibbonItem ri in _RowPanel.Items)
      {
        if (ri.GetType() == typeof (RibbonButton) && ri.Name != null && ri.Name.ToUpper() == _ButtonName.ToUpper())
          return (RibbonButton) ri;
      }
      return null;
    }

    private static void dtAddRibbonButton(this RibbonPanel _RibbonPanel, string _ButtonName, string _Command,
                                          string _CommandDescription, byte[] _imageData)
    {
      RibbonButton _RibbonButton = null;
      foreach (RibbonItem rp in _RibbonPanel.Source.Items)
      {
        // The panel's top-level items and the buttons inside its row panels are searched.
        if (rp.GetType() == typeof (RibbonButton) && rp.Name.ToUpper() == _ButtonName.ToUpper())
        {
          _RibbonButton = (RibbonButton) rp;
          break;
        }
        if (rp.GetType() == typeof (RibbonRowPanel))
          _RibbonButton = dtFindRowButton((RibbonRowPanel) rp, _ButtonName);
        if (_RibbonButton != null)
          break;
      }

      var _RowPanel = new RibbonRowPanel();

      // The last image row panel in the list is used, and a new one is started once it holds 3 buttons.
      if (_RibbonPanel.Source.Items.Count == 0)
        _RibbonPanel.Source.Items.Add(_RowPanel);
      else
      {
        foreach (RibbonItem item in _RibbonPanel.Source.Items)
        {
          // Rows whose name starts with the text-row prefix hold text buttons and are skipped, so
          // _RowPanel ends as the last non-text row, or stays the fresh one when none exists.
          if (item.GetType() == typeof (RibbonRowPanel) && !(item.Name ?? "").StartsWith("ZENVEVEX-Textphrasen"))
            _RowPanel = (RibbonRowPanel) item;
        }
        // The fresh row is attached only when a button will be added, so finding an existing
        // button leaves the panel as it was.
        if (_RibbonButton == null && !_RibbonPanel.Source.Items.Contains(_RowPanel))
          _RibbonPanel.Source.Items.Add(_RowPanel);
      }
      int _num = 0;
      foreach (RibbonItem item in _RowPanel.Items)
      {
        if (item.GetType() == typeof (RibbonButton))
          _num++;
      }
      // The extra row is appended after all existing items of the panel.
      if (_num >= 3 && _RibbonButton == null)
      {
        _RowPanel = new RibbonRowPanel();
        _RibbonPanel.Source.Items.Add(_RowPanel);
      }

      if (_RibbonButton == null)
      {
        _RibbonButton = new RibbonButton();
        _RibbonButton.Name = _ButtonName;
        // A trailing space is added unless present, so "LINE" is sent as "LINE " and the space
        // ends the command name as typing it would.
        _RibbonButton.CommandParameter = _Command.EndsWith(" ") ? _Command : _Command + " ";
        _RibbonButton.ToolTip = _CommandDescription;
        // The tick count in the Id makes buttons of the same name added at different times get
        // different ids.
        _RibbonButton.Id = (DateTime.Now.Ticks).ToString() + _ButtonName;


        _RibbonButton.CommandHandler = new AdskCommandHandler();
        // Image errors are swallowed: bytes that cannot be decoded leave the button without an
        // image, but it is still added below.
        try
        {
          MemoryStream stream = new MemoryStream(_imageData);
          int Halb = Convert.ToInt16(Math.Sqrt(stream.Length));
          if (stream.Length > 0)
          {
            var bmpImage = new BitmapImage();

            bmpImage.BeginInit();
            // The image is decoded at 16 by 16 pixels whatever its source size.
            bmpImage.DecodePixelHeight = 16;
            bmpImage.DecodePixelWidth = 16;
            bmpImage.StreamSource = stream;
            bmpImage.EndInit();
            _RibbonButton.Width = (Halb > 16? 16 : 16);
            _RibbonButton.Height = (Halb > 16 ? 16 : 16);
            _RibbonButton.Image = bmpImage;
          }
        }
        catch
        {
        }
        // A RibbonRowBreak goes before every button but the first in a row, putting each button on
        // its own line, so a full row is a stack of three.
        if (_RowPanel.Items.Count > 0)
          _RowPanel.Items.Add(new RibbonRowBreak());
        _RowPanel.Items.Add(_RibbonButton);
      }
    }

    private static void dtAddRibbonButton(this RibbonPanel _RibbonPanel, string _ButtonName, string _Command,
                                          string _CommandDescription)
    {
      RibbonButton _RibbonButton = null;

      int _num = 0;
      // Text rows are counted only until a top-level button of the same name is found, so the
      // count can stop early.
      foreach (RibbonItem rp in _RibbonPanel.Source.Items)
      {
        if (rp.GetType() == typeof (RibbonButton) && rp.Name.ToUpper() == _ButtonName.ToUpper())
        {
          _RibbonButton = (RibbonButton) rp;
          break;
        }
        if (rp.GetType() == typeof (RibbonRowPanel))
        {
          if (_RibbonButton == null)
            _RibbonButton = dtFindRowButton((RibbonRowPanel) rp, _ButtonName);
          // Only rows named with the text-row prefix are counted, so _num tells whether any text
          // row exists yet.
          if ((rp.Name ?? "").StartsWith("ZENVEVEX-Textphrasen"))
            _num++;
        }
      }

      var _RowPanel = new RibbonRowPanel();

      _RowPanel.Name = "ZENVEVEX-Textphrasen";
      // With no text row and no existing button, the new text row goes first, followed by a
      // RibbonPanelBreak when other items exist; on an empty panel it is simply added.
      if (_num == 0 && _RibbonButton == null)
      {
        if (_RibbonPanel.Source.Items.Count > 0)
        {
          _RibbonPanel.Source.Items.Insert(0, _RowPanel);
          _RibbonPanel.Source.Items.Insert(1, new RibbonPanelBreak());
        }
        else
          _RibbonPanel.Source.Items.Add(_RowPanel);
      }
      else
      {
        // Otherwise _RowPanel becomes the last prefixed row in the list, if there is one.
        foreach (RibbonItem ri in _RibbonPanel.Source.Items)
        {
          if (ri.GetType() == typeof (RibbonRowPanel) && (((RibbonRowPanel) ri).Name ?? "").StartsWith("ZENVEVEX-Textphrasen"))
            _RowPanel = (RibbonRowPanel) ri;
        }
      }
      int _i = 0;
      foreach (RibbonItem ri in _RowPanel.Items)
      {
        if (ri.GetType() == typeof (RibbonButton))
          _i++;
      }
      if (_i >= 3 && _RibbonButton == null)
      {
        int _is = 0;
        int _j = 0;

        // _j is 1-based, so _is ends as the position just after the last text row and the new row
        // is inserted there: with items text row, panel break, image row, _is is 1 and the row
        // named with suffix _3 goes before the panel break.
        foreach (RibbonItem ri in _RibbonPanel.Source.Items)
        {
          _j++;
          if (ri.GetType() == typeof (RibbonRowPanel) && (((RibbonRowPanel) ri).Name ?? "").StartsWith("ZENVEVEX-Textphrasen"))
          {
            _RowPanel = (RibbonRowPanel) ri;
            _is = _j;
          }
        }

        _RowPanel = new RibbonRowPanel();
        _RowPanel.Name = "ZENVEVEX-Textphrasen_" + _RibbonPanel.Source.Items.Count;
        _RibbonPanel.Source.Items.Insert(_is, _RowPanel);
      }
      if (_RibbonButton == null)
      {
        _RibbonButton = new RibbonButton();
        _RibbonButton.Name = _ButtonName;
        _RibbonButton.CommandParameter = _Command.EndsWith(" ") ? _Command : _Command + " ";
        _RibbonButton.ToolTip = _CommandDescription;
        _RibbonButton.Id = (DateTime.Now.Ticks).ToString() + _ButtonName;
        _RibbonButton.CommandHandler = new AdskCommandHandler();

        // Text buttons show only their name; the width grows 20 per character, so "PLOT" gives 80,
        // and NoResize keeps that width.
        _RibbonButton.Text = _ButtonName;
        _RibbonButton.ShowImage = false;
        _RibbonButton.ShowText = true;
        _RibbonButton.Width = _ButtonName.Length * 20;
        _RibbonButton.ResizeStyle = RibbonItemResizeStyles.NoResize;

        if (_RowPanel.Items.Count > 0)
          _RowPanel.Items.Add(new RibbonRowBreak());

        _RowPanel.Items.Add(_RibbonButton);
      }
    }

    #endregion

    #region AdskCommandHandler

    /// <summary>
    /// Shared command handler for every button built here; it runs the command text stored on the
    /// clicked button.
    /// </summary>
    public class AdskCommandHandler : ICommand
    {
      /// <summary>
      /// Static, so one flag is shared by every handler instance and therefore by every button.
      /// </summary>
      private static bool _CanExecute = true;

      public bool CanExecute(object parameter)
      {
        return _CanExecute;
      }

      public event EventHandler CanExecuteChanged;

      public void Execute(object parameter)
      {
        // This call comes before the parameter check, so it runs even when parameter is not a
        // RibbonButton.
        Autodesk.AutoCAD.Internal.Utils.CancelAndRunCmds("");
        // Only a RibbonButton whose CommandParameter is a string leads to a send; any other
        // parameter does nothing more.
        var _RibbonButton = parameter as RibbonButton;
        if (_RibbonButton != null)
        {
          object o = _RibbonButton.CommandParameter;

          if (o.GetType() == typeof (string))
          {
            // _CanExecute is false only while SendStringToExecute runs; CanExecuteChanged is not
            // raised here, so only callers that query CanExecute see the change.
            _CanExecute = false;
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.
              SendStringToExecute((string) _RibbonButton.CommandParameter, true, false, true);
            _CanExecute = true;
          }
        }
      }
    }

    #endregion AdskCommandHandler
  }
}
