/*
 * Extension methods that wrap the open, save and folder dialogs and the text and number input
 * boxes. Every open-file overload funnels into the variant that takes a list and a file name. The
 * file dialogs return the chosen path, or null when the user does not confirm. The input helpers
 * show their box owned by the given form and return null or NaN on cancel.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace frmsExtensions
{
	internal static class StandardDialogs
	{
		internal static String dtOpenFileDialog(this Assembly _this, Dictionary<string, string> _NonStandardExtensions)
		{
			List<FileExtension> _fes = new List<FileExtension>();
			// Keys are extensions and values are descriptions. Filter entries follow the
			// dictionary's enumeration order.
			foreach (string _key in _NonStandardExtensions.Keys)
			{
				_fes.Add(new FileExtension(_key, _NonStandardExtensions[_key]));
			}
			return dtOpenFileDialog(_this, _fes);
		}

		internal static String dtOpenFileDialog(this Assembly _this, string _Extension, string _Description)
		{
			FileExtension _fe = new FileExtension(_Extension, _Description);
			return dtOpenFileDialog(_this, _fe);
		}

		internal static String dtOpenFileDialog(this Assembly _this, FileExtension _fe)
		{
			return dtOpenFileDialog(_this, new List<frmsExtensions.FileExtension>() { _fe });
		}

		internal static String dtOpenFileDialog(this Assembly _this, List<FileExtension> _fes)
		{
			return dtOpenFileDialog(_this, _fes, "");
		}

		internal static String dtOpenFileDialog(this Assembly _this, FileExtension _fe, string _FileName)
		{
			return dtOpenFileDialog(_this, new List<frmsExtensions.FileExtension>() { _fe }, _FileName);
		}

		internal static String dtOpenFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
		{
			string _FilterExtension = "";
			foreach (FileExtension _fe in _fes)
			{
				// Example: ("dwg","AutoCAD Zeichnung") and ("*","Alle Dateien") build "|AutoCAD
				// Zeichnung|*.dwg|Alle Dateien|*.*". Substring(1) then drops the leading bar. An
				// empty list makes Substring(1) throw, and the same holds for _fes[0] below.
				_FilterExtension += "|" + _fe.Description + "|*." + _fe.Extension;
			}
			_FilterExtension = _FilterExtension.Substring(1);

			using (OpenFileDialog _openFileDialog = new OpenFileDialog())
			{
				_openFileDialog.FileName = _FileName;
				_openFileDialog.AddExtension = true;
				_openFileDialog.Filter = _FilterExtension;
				// The first list entry supplies the default extension.
				_openFileDialog.DefaultExt = "*." + _fes[0].Extension;
				DialogResult _ddR = _openFileDialog.ShowDialog();
				// Any result other than OK, such as Cancel or closing the window, yields null.
				// Otherwise the full chosen path is returned.
				if (_ddR != DialogResult.OK)
				{
					return null;
				}
				else
				{
					return _openFileDialog.FileName;
				}
			}
		}

		internal static String dtSaveFileDialog(this Assembly _this, FileExtension _fe, string _FileName)
		{
			return dtSaveFileDialog(_this, new List<frmsExtensions.FileExtension>() { _fe }, _FileName);
		}

		internal static String dtSaveFileDialog(this Assembly _this, List<FileExtension> _fes, string _FileName)
		{
			string _FilterExtension = "";
			foreach (FileExtension _fe in _fes)
			{
				_FilterExtension += "|" + _fe.Description + "|*." + _fe.Extension;
			}
			_FilterExtension = _FilterExtension.Substring(1);

			using (SaveFileDialog _saveFileDialog = new SaveFileDialog())
			{
				_saveFileDialog.FileName = _FileName;
				// Unlike the open dialog, no extension is appended, so the name comes back as
				// typed.
				_saveFileDialog.AddExtension = false;
				_saveFileDialog.Filter = _FilterExtension;
				_saveFileDialog.DefaultExt = "*." + _fes[0].Extension;
				DialogResult _ddR = _saveFileDialog.ShowDialog();
				if (_ddR != DialogResult.OK)
				{
					return null;
				}
				else
				{
					return _saveFileDialog.FileName;
				}
			}
		}

		/// <summary>
		/// _SelectedPath is the starting folder and is overwritten only on OK. The returned result
		/// tells the caller whether it changed.
		/// </summary>
		internal static DialogResult dtSelectFolderDialog(this Assembly _this, ref string _SelectedPath, string _Message, bool _ShowNewFolderButton)
		{
			FolderBrowserDialog fbDialog = new FolderBrowserDialog();
			fbDialog.ShowNewFolderButton	= _ShowNewFolderButton;
			fbDialog.Description			= _Message;
			fbDialog.SelectedPath			= _SelectedPath;
			DialogResult _dR				= fbDialog.ShowDialog();
			if (_dR == DialogResult.OK)
			{
				_SelectedPath				= fbDialog.SelectedPath;
			}
			return _dR;
		}

		/// <summary>
		/// The overload with a length limit uses GetString; the one without uses Editbox. Each
		/// returns null unless the box closes with OK, and reads Result before disposing the box.
		/// </summary>
		internal static string dtGetStringEditBox(this Form _this, string _title, string _prompt, string _default, int _MaxStringLength)
		{
			string _result = null;
			GetString _gString = new GetString(_title, _prompt, _default, _MaxStringLength);
			if (_gString.ShowDialog(_this) == DialogResult.OK)
			{
				_result = _gString.Result;
			}
			_gString.Dispose();
			return _result;
		}

		internal static string dtGetStringEditBox(this Form _this, string _title, string _prompt, string _default)
		{
			string _result = null;
			Editbox _eBox = new Editbox(_title, _prompt, _default);
			if (_eBox.ShowDialog(_this) == DialogResult.OK)
			{
				_result = _eBox.Result;
			}
			_eBox.Dispose();
			return _result;
		}

		/// <summary>
		/// NaN means either cancel or an accepted empty entry. Callers must test it with
		/// double.IsNaN, because NaN never equals itself.
		/// </summary>
		internal static double dtGetReal(this Form _this, string _title, string _prompt, string _default, double _MinValue, double _MaxValue, bool _CanEmpty, bool _CanZero, bool _CanNegative)
		{
			double _result = double.NaN;
			GetReal _gReal = new GetReal(_title, _prompt, _default, _CanEmpty, _CanZero, _CanNegative, _MinValue, _MaxValue);
			if (_gReal.ShowDialog(_this) == DialogResult.OK)
			{
				if (_gReal.Result != null)
				{
					_result = Convert.ToDouble(_gReal.Result);
				}
				else
				{
					_result = double.NaN;
				}
			}
			_gReal.Dispose();
			return _result;
		}

		/// <summary>
		/// Returns a boxed int, or null on cancel or an empty entry, so callers must check for null
		/// before casting.
		/// </summary>
		internal static Object dtGetInt(this Form _this, string _title, string _prompt, string _default, int _MinValue, int _MaxValue, bool _CanEmpty, bool _CanZero, bool _CanNegative)
		{
			object _result = null;
			GetInt _gInt = new GetInt(_title, _prompt, _default, _CanEmpty, _CanZero, _CanNegative, _MinValue, _MaxValue);
			if (_gInt.ShowDialog(_this) == DialogResult.OK)
			{
				if (_gInt.Result != null)
				{
					_result = Convert.ToInt32(_gInt.Result);
				}
				else
				{
					_result = null;
				}
			}
			_gInt.Dispose();
			return _result;
		}
	}
}
