using System;
using Microsoft.Win32;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;

namespace LansaRio
{
   public class Registry
   {
	  // RegKey  = Vorangestellter Schlüssel (z.B. HKEY_LOCAL_MACHINE)
	  // SubKey  = Name des gesuchten Unterschlüssels
	  // Fieldname = Name des gesuchten Wertes

	  public bool RegValueExists(RegistryKey RegKey, string SubKey, string FieldName)
	  {
		 // Unterschlüssel öffnen
		 RegKey = RegKey.OpenSubKey(SubKey, false);
		 // A missing subkey counts as a missing value.
		 if (RegKey == null)
		 {
			return false;
		 }

		 // Wert im geöffneten Unterschlüssel suchen
		 try
		 {
			// ToString throws on a null value, so a missing field lands in the catch and yields
			// false.
			RegKey.GetValue(FieldName).ToString();
			return true;
		 }
		 catch
		 {
			return false;
		 }
		 finally
		 {
			// Closes only the opened subkey; the caller's root key stays open because the
			// parameter was reassigned.
			if (RegKey != null)
			{
			   RegKey.Close();
			}
		 }
	  }

	  public string GetRegValue(RegistryKey RegKey, string SubKey, string FieldName)
	  {
		 // Unterschlüssel öffnen
		 RegKey = RegKey.OpenSubKey(SubKey);
		 // A missing subkey and a missing value both yield an empty string, so callers cannot tell
		 // these apart from a stored empty string.
		 if (RegKey == null)
		 {
			return (string.Empty);
		 }

		 // Wert zurückgeben
		 if (RegKey.GetValue(FieldName) != null)
		 {
			// The cast throws if the value is stored as a non-string type such as DWORD.
			return ((string)RegKey.GetValue(FieldName));
		 }
		 else
		 {
			return (string.Empty);
		 }
	  }

	  public bool SetRegValue(RegistryKey RegKey, string SubKey, string FieldName, string FieldValue)
	  {
		 try
		 {
			// Unterschlüssel suchen, ggfs. nach Schreibzugriff prüfen
			RegistryKey _subKey = RegKey.OpenSubKey(SubKey, true);
			// A null subkey means it does not exist yet; CreateSubKey opens it writable.
			if (_subKey == null)
			{
			   // Unterschlüssel existiert noch nicht -> anlegen
			   _subKey = RegKey.CreateSubKey(SubKey);
			}
			// Schlüsselwert setzen
			_subKey.SetValue(FieldName, FieldValue);
			return true;
		 }
		 catch
		 {
			// Access or security failures are reported only as false.
			return false;
		 }
	  }

	  public bool DeleteRegValue(RegistryKey RegKey, string SubKey, string FieldName)
	  {
		 try
		 {
			// Unterschlüssel suchen, nach Schreibzugriff prüfen
			RegKey = RegKey.OpenSubKey(SubKey, true);
			// A missing subkey counts as success.
			if (RegKey != null)
			{
			   // Schlüsselwert löschen
			   RegKey.DeleteValue(FieldName, true);
			}
			return true;
		 }
		 catch (System.Exception er)
		 {
			// The message box is shown only for this method; the other registry methods fail
			// silently.
			System.Windows.Forms.MessageBox.Show("Feld konnte nicht gelöscht werden:\r" +
			   "Fehler: " + er.Message, "Example Tools Ltd", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return false;
		 }
	  }
   }
}
